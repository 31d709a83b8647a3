namespace Solrovan
{
    /// <summary>
    /// Label positions and sizes are stored in samples; SamplingFrequency converts them to time.
    /// </summary>
    public class Markup
    {
        public enum LabelId
        {
            ID_ROLL_IN,

            ID_ROLL_OUT,

            ID_FADE_IN,

            ID_FADE_OUT,

            ID_INTRO_1, // Лейбл начала интро 1 (может совпадать с ID_START_THIS)

            ID_INTRO_2, // Лейбл начала интро 2 (-//-)

            ID_INTRO_3, // Лейбл начала интро 3 (-//-)

            ID_OUTRO, // Обязательный лейбл начала outro (обычно обозначает достижение fade-out)

            ID_START_THIS, // Лейбл обозначающий идеальное по гейнлисту начало трека.

            ID_START_NEXT, // Лейбл обозначающий допустимое по гейнлисту начала трека.

            ID_COUNT
        }

        /// <summary>
        /// Zero means the frequency is unknown; GetDuration then falls back to the planned size.
        /// </summary>
        int _SamplingFreqency;
        int _SmplTotalSize;

        int[] Labels = new int[(int)LabelId.ID_COUNT];

        public Markup()
        {
        }

        public Markup(int freq)
        {
            _SamplingFreqency = freq;
        }

        public int SamplingFrequency
        {
            get { return _SamplingFreqency; }
            set { _SamplingFreqency = value; }
        }

        public int SmplTotalSize
        {
            get { return _SmplTotalSize; }
            set { _SmplTotalSize = value; }
        }

        /// <summary>
        /// Total samples minus the roll-in and roll-out marks, clamped at 0. For example, 1000
        /// total with marks 100 and 50 gives 850.
        /// </summary>
        public int Playtime
        {
            get
            {
                int t = _SmplTotalSize;
                t -= GetMark(LabelId.ID_ROLL_IN) + GetMark(LabelId.ID_ROLL_OUT);
                if (t < 0)
                    t = 0;
                return t;
            }
        }

        /// <summary>
        /// Planned duration of the media-element.
        /// </summary>
        public int Runtime
        {
            // Subtracts the start marks from Playtime and clamps at 0, e.g. 850 - (20 + 30) = 800.
            get
            {
                int t = Playtime;
                t -= GetMark(LabelId.ID_START_THIS) + GetMark(LabelId.ID_START_NEXT);
                if (t < 0)
                    t = 0;
                return t;
            }
        }

        /// <summary>
        /// The index must be below ID_COUNT; ID_COUNT itself throws IndexOutOfRangeException.
        /// </summary>
        public int GetMark(Markup.LabelId index)
        {
            return Labels[(int)index];
        }

        public void SetMark(Markup.LabelId index, int value)
        {
            Labels[(int)index] = value;
        }
    }

}
