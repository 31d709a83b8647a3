/*
 * A XAML markup extension that returns a one-way binding to Props plus the given name on the
 * singleton AnimationController, so the target follows that AnimProps property.
 */
using System;
using System.Windows.Data;
using System.Windows.Markup;

namespace BriraVik.AnimationWork
{
	public class AnimatedResourceExtension : MarkupExtension
	{
		/// <summary>
		/// For example, "OpacityNext" gives the path "Props.OpacityNext".
		/// </summary>
		private const string _startingPath = "Props.";
		private string _resourceName;

		public AnimatedResourceExtension(string resourceName)
		{
			_resourceName = resourceName;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return new Binding()
			{
				Source = AnimationController.Controller,
				Path = new System.Windows.PropertyPath(_startingPath + _resourceName),
				Mode = BindingMode.OneWay
			}.ProvideValue(serviceProvider);
		}
	}
}
