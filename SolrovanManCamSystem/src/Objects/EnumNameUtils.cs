/*
 * Turns the media type, block media type, execute element type and command status enums into
 * display text from the Resources strings. Each method is one switch on its enum. The text
 * properties of SequenceAction and TitrationActionSequence call these methods, so every label for
 * those values is fixed here.
 */
using Solrovan.ManCamSystem.Properties;

namespace Solrovan.ManCamSystem.Objects
{
    public class EnumNameUtils
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private EnumNameUtils()
        { }

        /// <summary>
        /// MT_COMMERCIALS shares the advertising text with block type COMMERCIALS, and MT_PROMOS
        /// uses the Str_BroadcastsStr resource. MT_UNDEFINED and any value outside the listed
        /// cases, such as an int cast from storage, give the "  ----  " placeholder.
        /// </summary>
        public static string GetElementMediaTypeText(MediaType mediaType)
        {
            switch (mediaType)
            {
                case MediaType.MT_COMMERCIALS:
                    {
                        return Resources.Str_AdvertisingStr;
                    }
                case MediaType.MT_JINGLES:
                    {
                        return Resources.Str_JinglesStr;
                    }
                case MediaType.MT_MUSIC:
                    {
                        return Resources.Str_MusicStr;
                    }
                case MediaType.MT_PROMOS:
                    {
                        return Resources.Str_BroadcastsStr;
                    }
                case MediaType.MT_NEWS:
                    {
                        return Resources.Str_NewsStr;
                    }
                case MediaType.MT_UNDEFINED:
                default:
                    {
                        return "  ----  ";
                    }
            }
        }

        /// <summary>
        /// Falls back to the same "  ----  " placeholder as element media types for UNDEFINED or
        /// any unlisted value, so an unset value of either enum shows the same text.
        /// </summary>
        public static string GetBlockMediaTypeText(BlockMediaType blockMediaType)
        {
            switch (blockMediaType)
            {
                case BlockMediaType.COMMERCIALS:
                    {
                        return Resources.Str_AdvertisingStr;
                    }
                case BlockMediaType.NEWS:
                    {
                        return Resources.Str_NewsStr;
                    }
                case BlockMediaType.PROGRAM:
                    {
                        return Resources.Str_ProgramStr;
                    }
                case BlockMediaType.MUSIC:
                    {
                        return Resources.Str_MusicStr;
                    }
                case BlockMediaType.BLOCK:
                    {
                        return Resources.Str_BlockStr;
                    }
                case BlockMediaType.UNDEFINED:
                default:
                    {
                        return "  ----  ";
                    }
            }
        }

        /// <summary>
        /// Values other than BeginElement and EndElement give an empty string, not the placeholder
        /// that the media type methods return.
        /// </summary>
        public static string GetExecuteElementTypeText(ExecuteElementType executeElementType)
        {
            switch (executeElementType)
            {
                case ExecuteElementType.BeginElement:
                    {
                        return Resources.Str_ElementBeg;
                    }
                case ExecuteElementType.EndElement:
                    {
                        return Resources.Str_ElementEnd;
                    }
                default:
                    {
                        return "";
                    }
            }
        }

        /// <summary>
        /// Only Execute and NotExecute have texts; any other value, including an unknown int cast
        /// back from storage, gives an empty string.
        /// </summary>
        public static string GetCommandStatusText(CommandStatus commandStatus)
        {
            switch (commandStatus)
            {
                case CommandStatus.Execute:
                    {
                        return Resources.Str_ExecuteAction;
                    }
                case CommandStatus.NotExecute:
                    {
                        return Resources.Str_NotExecuteAction;
                    }
                default:
                    {
                        return "";
                    }
            }
        }
    }
}
