/*
 * Beat data for a media item. Each value is a property backed by a private field, marked as a data
 * member and mapped to a store path under ELEM/FONO_INFO/CN_BeatInfo. IsSet reports whether the
 * two values that define the beat grid are usable. Clone returns a full independent copy, because
 * every field is a value type.
 */
namespace TORBEVIA.Schedule.TypesFactory
{
    using System;
    using System.Runtime.Serialization;
    using TORBEVIA.Schedule.Types;

    public class BeatInfo : IBeatInfo, ICloneable
    {
        public BeatInfo()
        {
            
            
        }

        private double smplPerBeat;
        [DataMember]
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/SmplPerBeat")]
        public double SmplPerBeat { get { return smplPerBeat; } set { smplPerBeat = value; } }

        private double smplPos;
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/SmplPos")]
        [DataMember]
        public double SmplPos { get { return smplPos; } set { smplPos = value; } }

        /// <summary>
        /// Starts at 0, so a new instance reports IsSet as false until BeatPerBar is assigned.
        /// </summary>
        private uint beatPerBar = 0;
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/CN_BeatPerBar")]
        [DataMember]
        public uint BeatPerBar { get { return beatPerBar; } set { beatPerBar = value; } }

        private uint measure;
        [DataMember]
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/CN_Measure")]
        public uint Measure { get { return measure; } set { measure = value; } }
        
        private uint crossBeatsMask;
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/CN_CrossBeatsMask")]
        [DataMember]
        public uint CrossBeatsMask { get { return crossBeatsMask; } set { crossBeatsMask = value; } }

        private uint crossHalfBeatsMask;
        [D2StorePath(@"ELEM/FONO_INFO/CN_BeatInfo/CN_CrossHalfBeatsMask")]
        [DataMember]
        public uint CrossHalfBeatsMask { get { return crossHalfBeatsMask; } set { crossHalfBeatsMask = value; } }

        /// <summary>
        /// Requires at least one sample per beat and a non-zero beats-per-bar; for example, a
        /// SmplPerBeat of 0.5 or a BeatPerBar of 0 reads as not set.
        /// </summary>
        public bool IsSet { get { return SmplPerBeat >= 1 && BeatPerBar != 0; } }

        // Implementation of ICloneable
        public object Clone() { return this.MemberwiseClone(); }


    }
}
