/*
 * Routed event arguments that carry the device and the joystick button behind a TimeoutButton
 * event. The button id and joystick id are read from the stored button model. They come back null
 * when the model or its joystick parent is missing, so these getters return nulls rather than
 * throwing.
 */
using System.Windows;
using Intercom.ClientEmulator.Model;

namespace Intercom.ClientEmulator.Controls
{
    class ClientPanelClickEventArgs : RoutedEventArgs
    {
        #region Constants and Fields

        readonly JostickButtonModel _jostickButton;

        #endregion

        #region Public Properties

        public Device ParentDevice { get; private set; }

        public string BtnId
        {
            get
            {
                return _jostickButton == null ? null : _jostickButton.Id;
            }
        }

        public string IdJostick
        {
            get
            {
                if (_jostickButton == null || _jostickButton.JostickParent == null)
                {
                    return null;
                }
                return _jostickButton.JostickParent.Id;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ClientPanelClickEventArgs"/>.
        /// </summary>
        public ClientPanelClickEventArgs(RoutedEvent evt, Device device, JostickButtonModel jostick_button)
        {
            // Setting RoutedEvent here lets RaiseEvent route these args without passing the event
            // separately.
            RoutedEvent = evt;
            ParentDevice = device;
            _jostickButton = jostick_button;
        }

        #endregion
    }
}
