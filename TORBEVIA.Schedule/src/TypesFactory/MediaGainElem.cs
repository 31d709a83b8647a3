/*
 * Holds one gain point: an integer position and a float gain, both zero by default and both data
 * members. The copy constructor and Clone give a new object with the same two values.
 */
using System;
using System.Runtime.Serialization;
using TORBEVIA.Schedule.Types;

namespace TORBEVIA.Schedule.TypesFactory
{
	/// <summary>
	/// Представление элемента усиления
	/// </summary>
	[DataContract(Namespace = "http://solrovan.ru")]
	internal class MediaGainElem : IMediaGainElem
	{
		/// <summary>
		/// конструктор по умолчанию
		/// </summary>
		public MediaGainElem() 
		{
			pos = 0;
			gain = 0;
		}

		public MediaGainElem(IMediaGainElem gainElem)
		{
			pos = gainElem.Pos;
			gain = gainElem.Gain;
		}

		#region Поля *pos * & *gain*

		private int pos;

		[DataMember]
		public int Pos
		{
			get
			{
				return pos;
			}
			set
			{
				pos = value;
			}
		}

		private float gain;

		[DataMember]
		public float Gain
		{
			get
			{
				return gain;
			}
			set
			{
				gain = value;
			}
		}

		#endregion

		#region Члены ICloneable

		/// <summary>
		/// MediaGain's copy constructor calls this through ICloneable for each element, so a copied
		/// list gets its own elements.
		/// </summary>
		public object Clone()
		{
			return new MediaGainElem(this);
		}
		#endregion
	}
}
