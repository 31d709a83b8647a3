/*
 * Deep-copies a button by serializing it to a data-contract string and deserializing that as the
 * button's runtime type. An empty string, a failed cast or any exception gives null; exceptions
 * are logged only when a log stream is passed.
 */
using System;
using TORBEVIA.Core;
using NetHelpers.Serialization;
using NJM.Model;

namespace BriraVik.NewDesign.Buttons.Utils
{
	public static class OriginalButtonExtentions
	{
		public static IButton CreateCopy( this IButton button, IDebugLogStream log_stream = null )
		{
			try
			{
				string copy_str = SerializationHelper.SerializeDataContractToString( button );
				if ( String.IsNullOrEmpty( copy_str ) )
				{
					return null;
				}
				var new_button = SerializationHelper.DeserializeDataContractFromString( button.GetType(), copy_str ) as IButton;
				return new_button;
			}
			catch ( Exception e )
			{

				if ( log_stream != null )
				{
					log_stream.WriteException(e,"Error while copy pasting buttons");
				}
				return null;
			}
		}
	}
}
