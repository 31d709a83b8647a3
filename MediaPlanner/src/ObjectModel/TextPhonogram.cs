/*
 * A phonogram made only of text and a duration. It is created with id -1 and placeholder text,
 * reports its text and duration as named parameters, and shows itself as a labelled line.
 */
using System.Collections.Generic;

namespace MediaPlanner.ObjectModel
{
    public class TextPhonogram : ExternalPhonogram
    {
        private string text;
        private int duration;

        public TextPhonogram() : base(-1)
        {
            text = "Phonogram text";
        }

        public override string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public override int Duration
        {
            get
            {
                return duration;
            }
            // A negative duration throws; zero is accepted.
            set
            {
                if (value < 0)
                {
                    throw new System.Exception("Значение длительности не д.б. <0");
                }
                duration = value;
            }
        }
        
        /// <summary>
        /// The keys are "text" and "duration", with the duration boxed as an int.
        /// </summary>
        public override Dictionary<string, object> GetParameters()
        {
            return new Dictionary<string, object>
                       {
                           {"text", Text},
                           {"duration", Duration}
                       };
        }

        /// <summary>
        /// Puts the localized text-item label in square brackets before the text, as in "[label]
        /// Hello".
        /// </summary>
        public override string ToString()
        {
            return string.Format("[{0}] {1}", Properties.Resources.Str_TextItemName, text);
        }
    }
}
