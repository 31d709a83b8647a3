/*
 * Reads and writes a button's Bpm and AllowedBeats through the LabelsInfo XML of its main playing
 * item. The XML is converted to a value container; beat info sits in the FONO_INFO/CN_BeatInfo
 * sub-container, and the sample rate comes from the AudioFormat sub-container.
 * UpdateButtonFromLabelsInfo derives both button properties from that data.
 * SetPropertyToLabelsInfo goes the other way through SetLabelsInfo, which edits the beat info with
 * a callback, puts it back and writes the XML onto the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TORBEVIA.Core;
using Configurator;
using TORBEVIA.Schedule.Types;
using NJM;
using NJM.Model;
using BELTEZO;
using System.ComponentModel.Composition.Hosting;


namespace BriraVik.NewDesign.Buttons.Utils
{
	public static class LabelsInfoHelper
	{
		#region Property_enum

		/// <summary>
		/// Selects which button property SetPropertyToLabelsInfo writes; None writes nothing.
		/// </summary>
		public enum LabelsInfoPropertyEnum
		{
			None,
			Bpm,
			AllowedBeats
		};

		#endregion Property_enum

		#region public methods

		/// <summary>
		/// Returns false for None, or when the write fails because there are no playing items or
		/// the needed audio data is absent.
		/// </summary>
		public static bool SetPropertyToLabelsInfo( IButton button, LabelsInfoPropertyEnum property_enum )
		{
			switch ( property_enum )
			{
				case LabelsInfoPropertyEnum.AllowedBeats:
					return SetButtonAllowedBeatsToLabelsInfo( button, button.AllowedBeats );
				case LabelsInfoPropertyEnum.Bpm:
					return SetButtonBpmToLabelsInfo( button, button.Bpm );
				default:
					return false;
			}
		}

		/// <summary>
		/// Matches the member name exactly and case-sensitively, so "bpm" or "None" returns false.
		/// </summary>
		public static bool SetPropertyToLabelsInfo( IButton button, string property_enum_name )
		{
			switch ( property_enum_name )
			{
				case "AllowedBeats":
					return SetButtonAllowedBeatsToLabelsInfo( button, button.AllowedBeats );
				case "Bpm":
					return SetButtonBpmToLabelsInfo( button, button.Bpm );
				default:
					return false;
			}
		}

		public static void UpdateButtonFromLabelsInfo( this IButton button )
		{
			// Both properties are reset first, so every early return leaves Bpm 0 and AllowedBeats
			// None.
			button.Bpm = 0;
			button.AllowedBeats = AllowedBeatsEnum.None;
			var main = GetMainPhonogram( button.PlayingItems.ToList() );
			if ( main == null )
				return;
			var dp = ChunkStorage.ConvertXmlToValueContainer( main.LabelsInfo );
			var bi = ExtractBeatInfo( dp );
			if ( bi == null )
				return;
			var rate = GetSampleRate( dp );
			if ( rate == null )
				return;
			// Bpm is the rate times 60 over samples per beat, rounded: 44100 * 60 / 22050 gives
			// 120. The guards skip a zero rate and a near-zero divisor.
			if ( rate.Value != 0 && Math.Abs( bi.SmplPerBeat ) > 1e-7 )
				button.Bpm = ( uint )Math.Round( rate.Value * 60 / bi.SmplPerBeat );

			// Without a measure or beats per bar no division is derived, so AllowedBeats stays
			// None.
			if ( bi.Measure == 0 || bi.BeatPerBar == 0 )
				return;
			// With no half-beat bits, the lowest set bit i from 1 to BeatPerBar-1 gives the
			// division BeatPerBar / i: 4 beats with bit 2 set (bit 1 clear) gives 2, Half.
			if ( bi.CrossHalfBeatsMask == 0 )
			{
				for ( int i = 1; i < bi.BeatPerBar; ++i )
					if ( ( ( int )bi.CrossBeatsMask & 1 << i ) != 0 )
					{
						button.AllowedBeats = ToAllowedBeats( bi.BeatPerBar / ( uint )i );
						break;
					}
				// A nonzero mask that produced None, such as one with only bit 0 set, falls back
				// to Full.
				if ( bi.CrossBeatsMask != 0 )
					if ( button.AllowedBeats == AllowedBeatsEnum.None )
						button.AllowedBeats = ToAllowedBeats( 1 );
			}
			else
				button.AllowedBeats = ToAllowedBeats( Math.Min( bi.BeatPerBar * 2u, 32u ) );
		}

		#endregion public methods

		#region private methods

		#region SetLabelsInfo

		/// <summary>
		/// Fails, writing nothing, when no sample rate can be read.
		/// </summary>
		private static bool SetButtonBpmToLabelsInfo( this IButton button, uint value )
		{
			var result = SetLabelsInfo( button, ( bi, container ) =>
			{
				var rate = GetSampleRate( container );
				if ( rate == null )
					return false;
				SetBpm( bi, rate.Value, value );
				return true;
			} );
			return result;
		}

		/// <summary>
		/// Writes only when an AudioFormat sub-container exists; otherwise returns false and leaves
		/// LabelsInfo untouched.
		/// </summary>
		private static bool SetButtonAllowedBeatsToLabelsInfo( this IButton button, AllowedBeatsEnum value )
		{
			var result = SetLabelsInfo( button, ( bi, container ) =>
			{
				if ( container.GetContainer( _audioFormat ) == null )
					return false;
				SetAllowedBeats( bi, value );
				return true;
			} );
			return result;
		}

		/// <summary>
		/// Uses the stored beat info, which ExtractBeatInfo removes from the container, or a new
		/// one from the composed factory. Defaults are filled in before the callback runs. Only a
		/// true result reinserts the beat info and writes the XML back to the main item.
		/// </summary>
		private static bool SetLabelsInfo( IButton button, Func<IBeatInfo, IValueContainer, bool> update_function )
		{
			var main = GetMainPhonogram( button.PlayingItems.ToList() );
			if ( main == null )
				return false;
			var container = ChunkStorage.ConvertXmlToValueContainer( main.LabelsInfo );
			var bi = ExtractBeatInfo( container ) ?? Configurator.AppComposer.Current.Container.GetExportedValue<IScheduleTypesFactory>().CreateBeatInfo();
			BeatInfoHelper.InitializeDefaultValues( bi );
			var r = update_function( bi, container );
			if ( !r )
				return false;
			InsertBeatInfo( container, bi );
			main.LabelsInfo = ChunkStorage.ConvertValueContainerToXml( container, false );
			return true;
		}

		/// <summary>
		/// Prefers the first item flagged Main, else the first item; an empty list gives null.
		/// </summary>
		public static PlayingItem GetMainPhonogram( List<PlayingItem> items )
		{
			if ( !items.Any() )
				return null;
			PlayingItem playing_item = items.FirstOrDefault( a => a.Main ) ?? items.First();
			return playing_item;
		}

		#endregion SetLabelsInfo

		#region PhonoInfo

		private static readonly string _phonoInfo = "FONO_INFO";
		private static readonly string _cnBeatInfo = "CN_BeatInfo";
		private static readonly string _elem = "ELEM";
		private static readonly string _root = "root";
		private static readonly string _audioFormat = "AudioFormat";
		private static readonly string _framesRate = "FramesRate";
		private static readonly string _sampleRate = "sampleRate";

		/// <summary>
		/// Returns null when either level is absent. It also removes CN_BeatInfo from the given
		/// container, so a caller that writes back must reinsert it, as SetLabelsInfo does.
		/// </summary>
		private static IBeatInfo ExtractBeatInfo( IValueContainer container )
		{
			var phono_info = container.GetContainer( _phonoInfo );
			if ( phono_info == null )
				return null;
			var beat_info = phono_info.GetContainer( _cnBeatInfo );
			if ( beat_info == null )
				return null;
			phono_info.DeleteContainer( _cnBeatInfo );

			var bi = ToBeatInfo( beat_info );
			return bi;
		}

		private static void InsertBeatInfo( IValueContainer container, IBeatInfo info )
		{
			var cnt = FromBeatInfo( info );
			if ( cnt == null )
				return;
			var phono_info = container.GetOrAddContainer( _phonoInfo );
			phono_info.DeleteContainer( _cnBeatInfo );
			phono_info.AddContainer( cnt );
		}

		/// <summary>
		/// Nests the container as ELEM/FONO_INFO/container, the same layout SaveValues produces
		/// under its root in FromBeatInfo.
		/// </summary>
		private static IBeatInfo ToBeatInfo( IValueContainer container )
		{
			var types_factory = AppComposer.Current.Container.GetExportedValue<IScheduleTypesFactory>();
			var bi = types_factory.CreateBeatInfo();
			var cnt = new ValueContainer( _elem );
			var p_cnt = cnt.GetOrAddContainer( _phonoInfo );
			p_cnt.AddContainer( container );

			new ValueContainerSerializer( types_factory ).LoadValues( bi, cnt, true );

			return bi;
		}

		/// <summary>
		/// Saves into a temporary root and digs out ELEM/FONO_INFO/CN_BeatInfo; any missing level
		/// gives null, and InsertBeatInfo then writes nothing.
		/// </summary>
		private static IValueContainer FromBeatInfo( IBeatInfo beat_info )
		{
			var types_factory = AppComposer.Current.Container.GetExportedValue<IScheduleTypesFactory>();
			IValueContainer vc = new ValueContainer( _root );
			new ValueContainerSerializer( types_factory ).SaveValues( beat_info, vc, true );
			vc = vc.GetContainer( _elem );
			if ( vc == null )
				return null;
			vc = vc.GetContainer( _phonoInfo );
			var result = vc?.GetContainer( _cnBeatInfo );
			return result;
		}

		/// <summary>
		/// A double FramesRate wins and is truncated (44100.9 gives 44100). Otherwise a uint
		/// sampleRate is used; any other type gives null.
		/// </summary>
		private static uint? GetSampleRate( IValueContainer container )
		{
			var audio_format = container.GetContainer( _audioFormat );
			if ( audio_format == null )
				return null;
			var val = audio_format.GetValue( _framesRate );
			if ( val is double )
				return ( uint )( double )val;
			val = audio_format.GetValue( _sampleRate );
			if ( val is uint )
				return ( uint )val;
			return null;
		}

		#endregion PhonoInfo

		#region Bpm, Allowed Beats

		/// <summary>
		/// A bpm of 0 clears samples per beat; a rate of 48000 at 120 bpm gives 24000.
		/// </summary>
		private static void SetBpm( IBeatInfo info, uint rate, uint bpm )
		{
			info.SmplPerBeat = bpm == 0 ? 0.0 : rate * 60.0 / bpm;
		}

		/// <summary>
		/// Passes the division count to SetBeatMasks, with 0 for None; enum values not listed leave
		/// info unchanged.
		/// </summary>
		private static void SetAllowedBeats( IBeatInfo info, AllowedBeatsEnum beats )
		{
			switch ( beats )
			{
				case AllowedBeatsEnum.None:
					BeatInfoHelper.SetBeatMasks( info, 0 );
					break;

				case AllowedBeatsEnum.Full:
					BeatInfoHelper.SetBeatMasks( info, 1 );
					break;

				case AllowedBeatsEnum.Half:
					BeatInfoHelper.SetBeatMasks( info, 2 );
					break;

				case AllowedBeatsEnum.Quarter:
					BeatInfoHelper.SetBeatMasks( info, 4 );
					break;

				case AllowedBeatsEnum.Eighth:
					BeatInfoHelper.SetBeatMasks( info, 8 );
					break;

				case AllowedBeatsEnum.Sixteenth:
					BeatInfoHelper.SetBeatMasks( info, 16 );
					break;

				case AllowedBeatsEnum.ThirtySecond:
					BeatInfoHelper.SetBeatMasks( info, 32 );
					break;
			}
		}

		/// <summary>
		/// Only 1, 2, 4, 8, 16 and 32 map to a division; any other count gives None.
		/// </summary>
		private static AllowedBeatsEnum ToAllowedBeats( uint cross )
		{
			switch ( cross )
			{
				case 1:
					return AllowedBeatsEnum.Full;
				case 2:
					return AllowedBeatsEnum.Half;
				case 4:
					return AllowedBeatsEnum.Quarter;
				case 8:
					return AllowedBeatsEnum.Eighth;
				case 16:
					return AllowedBeatsEnum.Sixteenth;
				case 32:
					return AllowedBeatsEnum.ThirtySecond;
				default:
					return AllowedBeatsEnum.None;
			}
		}

		#endregion Bpm, Allowed Beats

		#endregion private methods
	}
}
