/*
 * Describes a player's runtime state as a playing flag and an XPlayerMode, with text forms for
 * display and value equality over both parts. XPlayerMode raises change notification through
 * SetProperty, while IsPlaying is a plain field that raises none. UnknownState hands out one
 * lazily created instance in NoConnection mode.
 */
using Solrovan.Helpers;
using Solrovan.Practices.Prism.Extender;
using System;
using ValueXPlayer.Plugins.Properties;

namespace ValueXPlayer.Plugins
{
    public class ValueXPlayerState : ObservableObject, IEquatable<ValueXPlayerState>
    {
        /// <summary>
        /// Флаг того, что X плэер воспроизводит расписание
        /// </summary>
        public bool IsPlaying;

        /// <summary>
        /// Режим работы
        /// </summary>
        public XPlayerMode XPlayerMode { get { return _xplayerMode; }
                                       set { SetProperty(ref _xplayerMode, value, () => XPlayerMode); } }

        private XPlayerMode _xplayerMode = XPlayerMode.NoConnection;

        /// <summary>
        /// Краткое представление состояния
        /// </summary>
        public string ShortText
        {
            get
            {
                // NoConnection shows only the mode description. Other modes append "(Playing)"
                // when playing; otherwise the text keeps a trailing space after the description.
                if (XPlayerMode == XPlayerMode.NoConnection)
                    return XPlayerMode.GetDescription();
                else
                    return string.Format("{0} {1}", XPlayerMode.GetDescription(), IsPlaying ? "(Playing)" : string.Empty);
            }
        }

        public static ValueXPlayerState UnknownState
        {
            // The same mutable instance is returned on every call, so a change to it is seen by
            // every holder.
            get { return _unknownState ?? (_unknownState = new ValueXPlayerState(false, XPlayerMode.NoConnection)); }
        }
        private static ValueXPlayerState _unknownState;

        public ValueXPlayerState()
        {
        }

        public ValueXPlayerState(bool isPlaying, XPlayerMode mode)
        {
            IsPlaying = isPlaying;
            XPlayerMode = mode;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Resources.PlayerState, ShortText);
        }

        #region IEquatable members

        public bool Equals(ValueXPlayerState other)
        {
            // States are equal when both the flags and the modes match; a null argument never
            // counts as equal.
            return other != null && IsPlaying == other.IsPlaying && XPlayerMode == other.XPlayerMode;
        }
        #endregion
    }
}
