/*
 * Listens on a DevicesView for the three bubbling TimeoutButton events and forwards each one to
 * the button's device box as a click, press or release. The button key it sends is the joystick id
 * and the button id joined by an underscore, so joystick "J1" with button "up" gives "J1_up".
 */
using Intercom.ClientEmulator.Controls;
using System.Windows.Interactivity;

namespace Intercom.ClientEmulator.Behaviors
{
    class ClickButtonsBehavior : Behavior<Views.DevicesView>
    {
        protected override void OnAttached()
        {
            // Registering on the view catches these events as they bubble up from any
            // TimeoutButton inside it.
            AssociatedObject.AddHandler(TimeoutButton.ExtClickEvent, new System.EventHandler<ClientPanelClickEventArgs>(ExtClick));
            AssociatedObject.AddHandler(TimeoutButton.ExtPressEvent, new System.EventHandler<ClientPanelClickEventArgs>(ExtPress));
            AssociatedObject.AddHandler(TimeoutButton.ExtReleaseClickEvent, new System.EventHandler<ClientPanelClickEventArgs>(ExtReleaseClick));
            base.OnAttached();
        }

        private void ExtReleaseClick(object sender, ClientPanelClickEventArgs e)
        {
            e.ParentDevice.Box.SendClick(string.Format("{0}_{1}", e.IdJostick, e.BtnId), IntercomeClientEmulatorLogic.ButtonAction.release);
        }

        private void ExtPress(object sender, ClientPanelClickEventArgs e)
        {
            e.ParentDevice.Box.SendClick(string.Format("{0}_{1}", e.IdJostick, e.BtnId), IntercomeClientEmulatorLogic.ButtonAction.press);
        }

        private void ExtClick(object sender, ClientPanelClickEventArgs e)
        {
            e.ParentDevice.Box.SendClick(string.Format("{0}_{1}", e.IdJostick, e.BtnId), IntercomeClientEmulatorLogic.ButtonAction.click);
        }
    }
}
