/*
 * Holds the timing marks of one media item: roll-in and roll-out, start points, fades, three
 * intros and an outro. It also keeps gain, fade types, label flags, and helper objects for gain,
 * beat and locked-zone data. Init replaces undefined marks with zero and creates missing helpers.
 * It runs from the constructor and again after deserialization, because the data-contract
 * serializer does not run constructors. Duration and Runtime derive playable lengths from the
 * linked MediaInfo. GetPropertiesInfo builds a text summary by reflection, and Clone copies the
 * marks with cloned helpers.
 */
using System.ComponentModel.Composition;
using TORBEVIA.Schedule.Types;
using TORBEVIA.Media;
using System.Runtime.Serialization;
using System.Text;
using System.Reflection;
using System;

namespace TORBEVIA.Schedule.TypesFactory
{
    [DataContract(Namespace = "http://solrovan.ru")]
    class MediaMarks : IMediaMarks, ICloneable
    {
        MediaTime rollIn;
        MediaTime rollOut;
        MediaTime startThis;
        MediaTime startNext;
        MediaTime fadeIn;
        MediaTime fadeOut;
        MediaTime intro1;
        MediaTime intro2;
        MediaTime intro3;
        MediaTime outro;
        int labelFlags = 0;


        /// <summary>
        /// Fade types are stored as int under explicit names and exposed as GainType by casting. An
        /// int with no matching GainType member still round-trips unchanged.
        /// </summary>
        [D2StorePath("ELEM/FONO_INFO/FadeInType")]
        [DataMember(Name = "FadeInType")]
        int fadeInType;

        [DataMember(Name = "FadeOutType")]
        [D2StorePath("ELEM/FONO_INFO/FadeOutType")]
        int fadeOutType;

        /// <summary>
        /// Serialized through the Gain property rather than the field.
        /// </summary>
        float gain;

        [DataMember]
        MediaInfo mediaInfo = null;

        [DataMember]
        MediaGain mediaGain;

        [DataMember]
        BeatInfo beatInfo;

        [DataMember]
        LockedZoneInfo _lockedZoneInfo;

        /// <summary>
        /// The MediaInfo setter casts to the concrete MediaInfo, so another implementation throws.
        /// Null is allowed and makes Duration zero.
        /// </summary>
        public MediaMarks(IMediaInfo mediaInfo = null)
        {
            this.MediaInfo = mediaInfo;
            Init();
        }

        private void Init()
        {
            // Any mark not yet defined becomes zero, and marks already defined, such as ones just
            // deserialized, are kept. Helpers are created only when null.
            if (!rollIn.IsDefined) rollIn = MediaTime.CreateFromSecondsInTicks(0);
            if (!rollOut.IsDefined) rollOut = MediaTime.CreateFromSecondsInTicks(0);
            if (!startThis.IsDefined) startThis = MediaTime.CreateFromSecondsInTicks(0);
            if (!startNext.IsDefined) startNext = MediaTime.CreateFromSecondsInTicks(0);
            if (!fadeIn.IsDefined) fadeIn = MediaTime.CreateFromSecondsInTicks(0);
            if (!fadeOut.IsDefined) fadeOut = MediaTime.CreateFromSecondsInTicks(0);
            if (!intro1.IsDefined) intro1 = MediaTime.CreateFromSecondsInTicks(0);
            if (!intro2.IsDefined) intro2 = MediaTime.CreateFromSecondsInTicks(0);
            if (!intro3.IsDefined) intro3 = MediaTime.CreateFromSecondsInTicks(0);
            if (!outro.IsDefined) outro = MediaTime.CreateFromSecondsInTicks(0);
            if (mediaGain == null) mediaGain = new MediaGain();
            if (beatInfo == null) beatInfo = new BeatInfo();
            if (_lockedZoneInfo == null) _lockedZoneInfo = new LockedZoneInfo();
        }

        public IMediaInfo MediaInfo
        {
            get { return mediaInfo; }
            set { mediaInfo = (MediaInfo)value; }
        }

        public MediaTime Duration
        {
            get
            {
                // Without MediaInfo or a defined duration the result is zero. Otherwise roll-in
                // and roll-out are cut off: 200 s of media with a 5 s roll-in and a 10 s roll-out
                // gives 185 s.
                if (this.MediaInfo == null || (!this.MediaInfo.Duration.IsDefined)) return MediaTime.CreateFromSecondsInTicks(0);
                return MediaInfo.Duration - RollIn - RollOut;
            }
        }

        public MediaTime Runtime
        {
            // Continuing that example, a StartThis of 3 s and a StartNext of 12 s leave a Runtime
            // of 170 s.
            get { return Duration - StartThis - StartNext; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/RollIn")]
        public MediaTime RollIn
        {
            get { return rollIn; }
            set { rollIn = value; }
        }
        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/RollOut")]
        public MediaTime RollOut
        {
            get { return rollOut; }
            set { rollOut = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/StartThis")]
        public MediaTime StartThis
        {
            get { return startThis; }
            set { startThis = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/StartNext")]
        public MediaTime StartNext
        {
            get { return startNext; }
            set { startNext = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/FadeIn")]
        public MediaTime FadeIn
        {
            get { return fadeIn; }
            set { fadeIn = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/FadeOut")]
        public MediaTime FadeOut
        {
            get { return fadeOut; }
            set { fadeOut = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Intro")]
        public MediaTime Intro
        {
            // Intro is backed by the field intro1 and is stored under the plain Intro path.
            get { return intro1; }
            set { intro1 = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Intro2")]
        public MediaTime Intro2
        {
            get { return intro2; }
            set { intro2 = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Intro3")]
        public MediaTime Intro3
        {
            get { return intro3; }
            set { intro3 = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Outro")]
        public MediaTime Outro
        {
            get { return outro; }
            set { outro = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/Gain")]
        public float Gain
        {
            get { return gain; }
            set { gain = value; }
        }

        [DataMember]
        [D2StorePath("ELEM/FONO_INFO/LabelFlags")]
        public int LabelFlags
        {
            get { return labelFlags; }
            set { labelFlags = value; }
        }

        public GainType FadeInType
        {
            get { return (GainType)fadeInType; }
            set { fadeInType = (int)value; }
        }

        public GainType FadeOutType
        {
            get { return (GainType)fadeOutType; }
            set { fadeOutType = (int)value; }
        }

        public IMediaGain MediaGain
        {
            get { return mediaGain; }
            set { mediaGain = (MediaGain)value; }
        }

        public IBeatInfo BeatInfo
        {
            get { return beatInfo; }
            set { beatInfo = (BeatInfo)value; }
        }

        public ILockedZoneInfo LockedZoneInfo
        {
            get { return _lockedZoneInfo; }
            set { _lockedZoneInfo = (LockedZoneInfo)value; }
        }

        public string GetPropertiesInfo()
        {
            StringBuilder sb = new StringBuilder();
            // Lists only value-type properties declared on IMediaMarks, so MediaInfo and the
            // helper objects are skipped. Zero MediaTime marks are omitted, while other values
            // such as Gain, LabelFlags and the fade types always appear. Each entry is the name, a
            // colon and the value, followed by a tab.
            foreach (PropertyInfo pi in typeof(IMediaMarks).GetProperties())
            {
                if (pi.PropertyType.IsValueType)
                {
                    object value = pi.GetValue(this);
                    if (value is MediaTime)
                    {
                        MediaTime mt = (MediaTime)value;
                        if (mt.IsZero)
                        {
                            continue;
                        }
                        else
                        {
                            sb.AppendFormat("{0}: {1}\t", pi.Name, mt);
                        }
                    }
                    else
                    {
                        sb.AppendFormat("{0}: {1}\t", pi.Name, value);
                    }
                }
            }
            string res = sb.ToString();
            sb.Clear();
            return res;
        }

        [OnDeserialized]
        private void OnDeserializedMethod(StreamingContext context)
        {
            Init();
        }

        public object Clone()
        {
            // MemberwiseClone copies gain, fade types and flags by value. MediaInfo, MediaGain and
            // BeatInfo then get their own clones, and the locked-zone object stays shared between
            // source and copy.
            MediaMarks cloned = (MediaMarks)this.MemberwiseClone();
            if (this.MediaInfo != null)
            {
                cloned.MediaInfo = (IMediaInfo)((ICloneable)this.MediaInfo).Clone();
            }
            cloned.MediaGain = (IMediaGain)((ICloneable)MediaGain).Clone();
            cloned.BeatInfo = (IBeatInfo)((ICloneable)BeatInfo).Clone();
            return cloned;
        }
    }
}
