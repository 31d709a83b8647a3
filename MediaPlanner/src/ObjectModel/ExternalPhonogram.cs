/*
 * Holds a phonogram item's file name, descriptive text fields, and the sample size, frequency and
 * offsets from which Duration is derived. Duration computes the length from those values when they
 * are nonzero and otherwise falls back to PlannedDuration. GetParameters packs the id and planned
 * duration into a named dictionary.
 */
using System;
using System.Collections.Generic;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    
    public class ExternalPhonogram : BusinessEntity, IPhonogramItem
    {
        public ExternalPhonogram(int id) : base(id) {}

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool RemovedFlag
        {
            get { return removedFlag; }
            set { removedFlag = value; }
        }
        
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public int PlannedDuration
        {
            get { return plannedDuration; }
            set { plannedDuration = value; }
        }

        public int SampleSize
        {
            get { return sampleSize; }
            set { sampleSize = value; }
        }

        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }

        public int PhStart
        {
            get { return phStart; }
            set { phStart = value; }
        }

        public int PhStop
        {
            get { return phStop; }
            set { phStop = value; }
        }
       
        public int PhStartThis
        {
            get { return phStartThis; }
            set { phStartThis = value; }
        }

        public int PhStartNext
        {
            get { return phStartNext; }
            set { phStartNext = value; }
        }

        public virtual int Duration
        {
            get
            {
                // If frequency or sampleSize is zero, the division below is skipped and the
                // planned value is returned.
                if (frequency == 0 || sampleSize == 0)
                    return plannedDuration;
                // The four offsets are subtracted from sampleSize and the rest is divided by
                // frequency; for example (441000 - 0 - 0 - 0 - 0) / 44100 gives 10. Math.Round
                // rounds half to even by default, so 2.5 becomes 2.
                return (int) (Math.Round((double) (sampleSize - phStart - phStop - PhStartThis - PhStartNext)/frequency));
            }
            // Assignments are ignored; the value always comes from the getter.
            set { }
        }

        public int DDB_ID
        {
            get { return ddb_id; }
            set { ddb_id = value; }
        }
        public string ID_Number
        {
            get { return id_number; }
            set { id_number = value; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        public string Cast
        {
            get { return cast; }
            set { cast = value; }
        }

        public string Voice
        {
            get { return voice; }
            set { voice = value; }
        }

        public string Activity
        {
            get { return activity; }
            set { activity = value; }
        }

        public virtual Dictionary<string, object> GetParameters()
        {
            // The dictionary carries PlannedDuration, not the computed Duration.
            return new Dictionary<string, object>
                       {
                           { "ph_id", Id },
                           { "duration", PlannedDuration }
                       };
        }

        public override string ToString()
        {
            return string.Format("[{0}] {1}", Resources.Str_PhItemName, name);
        }

        private string name;
        private string fileName;
        private int plannedDuration, sampleSize, frequency;
        private int phStart, phStop, phStartThis, phStartNext;
        private int ddb_id;
        private string id_number;
        /// <summary>
        /// These four start as empty strings, while name, fileName and id_number start null.
        /// </summary>
        private string category = string.Empty, cast = string.Empty, voice = string.Empty, activity = string.Empty;
        private bool removedFlag;

        public virtual string Text
        {
            // Text is always empty here and writes are discarded; subclasses may override both
            // accessors.
            get { return ""; }
            set { ;}
        }
    }
}
