#region Using Directives

using Infrastructure.Prism;

#endregion

namespace Intercom.ClientEmulator.Model
{
    /// <summary>
    /// Model is element of jostick.
    /// </summary>
    public class JostickButtonModel : NotificationObjectEx
    {
        private bool _highlighted;

        /// <summary>
        /// The parent reference lets a button reach its joystick's id.
        /// </summary>
        public JostickButtonModel(string id,JostickModel parent)
        {
            Id = id;
            JostickParent = parent;
        }

        #region Properties

        /// <summary>
        /// Id element is xml file.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Parent object for jostick.
        /// </summary>
        public JostickModel JostickParent { get; private set; }

        /// <summary>
        /// Highlighted jostick button.
        /// </summary>
        public bool Highlighted
        {
            get { return _highlighted; }
            set { SetProperty(ref _highlighted, value); }
        }

        #endregion
    }
}
