using Solrovan;
using Solrovan.Sys;
using MediaPlanner.Properties;

namespace MediaPlanner.ObjectModel
{
    /// <summary>
    /// Bridge to the host media library, log and permission checks. The constructor registers the
    /// plugin log source.
    /// </summary>
    public class ExternalEngine
    {
        #region Properties

        private IMediaElem mediaElem;

        /// <summary>The edit window that works through this engine, if any.</summary>
        public System.Windows.Forms.Form MainForm { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ExternalEngine()
        {
            // Registration must come first, because all later log calls use the MEDIA_PLANNER
            // source.
            DebugLog.Register("MEDIA_PLANNER", Resources.Str_PluginName, true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Выбрать трейлеры.
        /// </summary>
        /// <param name="parentWnd">Родительское окно</param>
        /// <returns>Трейлеры.</returns>
        public int[] GetTrailers(int parentWnd)
        {
            int[] dbItemIds = null;
            // Returns whatever the browser fills in. That may be null when nothing is picked.
            MdbEngine.BrowseForDbItems(parentWnd, MediaType.MT_COMMERCIALS, ref dbItemIds);
            return dbItemIds;
        }

        /// <summary>
        /// Проиграть трейлер.
        /// </summary>
        /// <param name="parentWnd">Родительское окно.</param>
        /// <param name="dbItemId">Идентификатор трейлера.</param>
        public void PlayTrailer(int parentWnd, int dbItemId)
        {
            MdbEngine.PlayDbItem(parentWnd, dbItemId);
        }

        /// <summary>
        /// Залогировать сообщение.
        /// </summary>
        /// <param name="importance">Критичность.</param>
        /// <param name="msg">Сообщение.</param>
        public void SendMessage(int importance, string msg)
        {
            // The importance argument is ignored here. Every message is logged as application
            // information.
            DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", msg, EVT_LOG_TYPE.DL_OK);
        }

        /// <summary>
        /// Залогировать сообщение.
        /// </summary>
        /// <param name="importance">Критичность.</param>
        /// <param name="msg">Сообщение.</param>
        public void SendMessage(EVT_LOG_TYPE importance, string msg)
        {
            DebugLog.DoDbgLog("MEDIA_PLANNER", "MSG", msg, importance);
        }

        /// <summary>
        /// Метод редактирования трейлера.
        /// </summary>
        /// <param name="parentWnd">Родительское окно.</param>
        /// <param name="dbItemId">Идентификатор трейлера.</param>
        /// <returns>Результат редактирования.</returns>
        public bool EditTrailer(int parentWnd, int dbItemId)
        {
            return MdbEngine.EditDbItem(parentWnd, dbItemId);
        }

        /// <summary>
        /// Получение значения частоты анализа звуковой дорожки по-умолчанию.
        /// </summary>
        /// <returns>Значение частоты анализа звуковой дорожки.</returns>
        public uint GetDefaultFrequency()
        {
            // The media element is created on first use and then reused for later calls.
            if (mediaElem == null)
                mediaElem = MdbEngine.CreateNewMediaElem();
            return mediaElem.SamplingFrequency;
        }

        /// <summary>
        /// Запросить права для действия.
        /// </summary>
        /// <param name="permission">Проверяемое право.</param>
        /// <returns>Результат запроса прав.</returns>
        public bool GetPermission(int permission)
        {
            // The int is cast straight to RIGHTS, so callers must pass a valid RIGHTS value.
            return Administration.CheckPermission((RIGHTS)permission, null, null);
        }
        #endregion
    }
}
