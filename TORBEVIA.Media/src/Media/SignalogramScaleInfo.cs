using System;
using System.Linq;

namespace TORBEVIA.Media
{
	/// <summary>
	/// Information about model of ProducingScaleMediaModel for SignalogramWidget
	/// </summary>
	public class SignalogramScaleInfo
	{
		/// <summary>
		/// Media content on width control is representing by PixelSize pixels dense, if PixelSize is greather that FromPixel + NumPixel, 
		/// this mean that widget is will display only partial presenting part of PixelSize from FromPixel to FromPixel + NumPixels
		/// </summary>
		public SignalogramScaleInfo(Int64 pixelSize)
			: this(pixelSize, 0, pixelSize)
		{
		}
		/// <summary>
		/// Describes a window of NumPixels starting at FromPixel within a full width of PixelSize
		/// pixels.
		/// </summary>
		public SignalogramScaleInfo(Int64 pixelSize, Int64 fromPixel, Int64 numPixels)
		{
			if ((PixelSize = pixelSize) <= 0)
			{
				throw new ArgumentOutOfRangeException("PixelSize must be greater than zero");
			}

			if ((FromPixel = fromPixel) < 0)
			{
				throw new ArgumentOutOfRangeException("FromPixel must be greater than zero");
			}

			if(pixelSize < fromPixel)
			{
				throw new ArgumentOutOfRangeException("PixelSize must be greater than FromPixel");
			}

			if((NumPixels = numPixels) <= 0)
			{
				throw new ArgumentOutOfRangeException("NumPixels must be greater than zero");
			}

			// The window must fit inside the full width; for example, PixelSize 1000 with
			// FromPixel 800 allows NumPixels up to 200.
			if(PixelSize < FromPixel + NumPixels)
			{
				throw new ArgumentOutOfRangeException("PixelSize must be greater than FromPixel + NumPixels");
			}
		}

		public Int64 PixelSize
		{
			get;
			private set;
		}
		public Int64 FromPixel
		{
			get;
			private set;
		}
		public Int64 NumPixels
		{
			get;
			private set;
		}
	}
}
