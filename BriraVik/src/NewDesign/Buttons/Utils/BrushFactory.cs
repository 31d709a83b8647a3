/*
 * Hands out shared SolidColorBrush objects: the lazily created single instance keeps a dictionary
 * keyed by Color, and Get builds a brush on first request, then returns that stored one.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace BriraVik.NewDesign.Buttons.Utils
{
	public class BrushFactory
	{
		public static BrushFactory Instance => _instance ?? (_instance = new BrushFactory());

		private Dictionary<Color, SolidColorBrush> _cash = new Dictionary<Color, SolidColorBrush>();

		private static BrushFactory _instance;

		private BrushFactory(){}

		public SolidColorBrush Get( Color color )
		{
			if ( !_cash.ContainsKey( color ) )
				_cash.Add( color, new SolidColorBrush( color ) );
			return _cash[ color ];
		}
	}
}
