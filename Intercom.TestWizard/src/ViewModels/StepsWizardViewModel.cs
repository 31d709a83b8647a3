/*
 * Drives the five-step device test wizard. Reset disposes the old steps, builds a fresh ordered
 * list for a device and resets the first one. The commands move between steps, restart the wizard,
 * or reset the current step after confirmation. Moving forward requires the current step's
 * CheckState to pass and calls CompleteStep before the next step is reset with the finished step
 * as its parameter; moving back needs no check. Cancelling also sends the device a default state
 * of LEDs off and black screens.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using TORBEVIA.Core;
using TORBEVIA.Media;
using Intercom.ClientEmulator.Model;
using Intercom.Common;
using Intercom.Common.Data;
using Intercom.ControlProtocol;
using Intercom.TestWizard.Model;
using Microsoft.Practices.Prism.Commands;

namespace Intercom.TestWizard.ViewModels {

    public class StepsWizardViewModel : D3ViewModelBase, IStepsContainer {

        #region Fields
        /// <summary>
        /// Null before the first Reset with a device and after a Reset with null.
        /// </summary>
        private ICurrentStep _currentStep;

        public ICurrentStep CurrentStep {
            get { return _currentStep; }
            private set { SetProperty(ref _currentStep, value); }
        }
        #endregion Fields

        #region Properties
        /// <summary>
        /// The steps in their fixed order; ChangeStep navigates by index in this collection.
        /// </summary>
        public ObservableCollection<ICurrentStep> StepsAll { get; private set; }

        public ICommand NextStepCommand { get; private set; }

        public ICommand BackStepCommand { get; private set; }

        public ICommand CancelStepCommand { get; private set; }

        public ICommand ResetStepCommand { get; private set; }

        public DevicesViewModel DevicesVm { get; private set; }
        #endregion Properties

        #region Constructor
        public StepsWizardViewModel(IDebugLog debugLog, SettingsManager settingsManager, IMediaSystem mediaSystem, DevicesViewModel devices_vm)
            : base(debugLog, settingsManager, mediaSystem, "StepsWizardViewModel") {

            DevicesVm = devices_vm;
            StepsAll = new ObservableCollection<ICurrentStep>();
            NextStepCommand = new DelegateCommand(() => { ChangeStep(true); });
            BackStepCommand = new DelegateCommand(() => { ChangeStep(false); });
            // Only a Yes answer restarts the wizard; No and Cancel leave it as it is.
            CancelStepCommand = new DelegateCommand(() => {
                var res = MessageBox.Show(Application.Current.MainWindow, "Do you really want to cancel current step and return to the first?", "Cancel", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes) {
                    Reset(DevicesVm.SelectedDevice);
                    SetDefaultDeviceState(DevicesVm.SelectedDevice);
                }
            });

            ResetStepCommand = new DelegateCommand(() => {
                // With no current step, no dialog is shown.
                if (CurrentStep == null)
                    return;
                var res = MessageBox.Show(Application.Current.MainWindow, "Do you really want to reset current step?", "ResetStep", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (res == MessageBoxResult.Yes) {
                    // Called without parameters, unlike forward navigation, which passes the
                    // previous step.
                    CurrentStep.ResetStep();
                }
            });
        }
        #endregion Constructor

        /// <summary>
        /// Puts the device into a neutral state: LEDs 1 to 3 are each sent the value 0, and every
        /// client screen receives the same all-black 128 by 64 frame. A null device does nothing.
        /// An unparsable UnitType throws after the LED messages have already gone out.
        /// </summary>
        private void SetDefaultDeviceState(IntercomDevice intercomDevice) {

            if (intercomDevice == null)
                return;

            Msg msg = new MsgLed("led_1", 0);
            intercomDevice.Server.Send(msg);

            msg = new MsgLed("led_2", 0);
            intercomDevice.Server.Send(msg);

            msg = new MsgLed("led_3", 0);
            intercomDevice.Server.Send(msg);

            const int w = 128;
            const int h = 64;

            var screen = new Screen(w, h);
            var gr = screen.Graphics;
            gr.FillRectangle(System.Drawing.Brushes.Black, 0, 0, w, h);

            // The frame is encoded once and reused for every panel.
            byte[] data = screen.ReadTR812(new System.Drawing.Rectangle(0, 0, w, h));

            IntercomDeviceType unit_type;
            if (!Enum.TryParse(intercomDevice.UnitType, out unit_type))
                throw new Exception("Can not parse UnitType");

            // A box model is created only to enumerate the panels' screen Ids. Any unit type other
            // than TR812 or TR808 falls back to the TR801 layout.
            Box box = null;

            if (unit_type == IntercomDeviceType.TR812)
                box = new Box812(null, DebugLog, MediaSystem);
            else if (unit_type == IntercomDeviceType.TR808)
                box = new Box808(null, DebugLog, MediaSystem);
            else
                box = new Box801(null, DebugLog, MediaSystem);

            foreach (var panel in box.ClientPanels.Values) {

                msg = new MsgScreen(panel.ScreenId, 0, 0, w, h, data);
                intercomDevice.Server.Send(msg);
            }
        }


        /// <summary>
        /// Disposing each old step detaches its device handlers before the list is rebuilt. A null
        /// device leaves the wizard empty with no current step.
        /// </summary>
        public void Reset(IntercomDevice device) {

            // Dispose Current list steps
            foreach (var step in StepsAll)
                step.Dispose();
            StepsAll.Clear();
            CurrentStep = null;


            if (device == null)
                return;

            StepsAll.Add(new Step01_Buttons("Step 1", DebugLog, device, MediaSystem, this, "Step 1. Нужно прощёлкать все кнопки, которые подсвечены. При нажатии на устройстве кнопки должны гаснуть."));
            StepsAll.Add(new Step02_ScreenWhite("Step 2", DebugLog, device, MediaSystem, this, "Step 2. Проверить, что на экранах устройства отображается то, что в тесте."));
            StepsAll.Add(new Step03_Screen("Step 3", DebugLog, device, MediaSystem, this, "Step 3. Проверить, что на экранах устройства отображается то, что в тесте."));
            StepsAll.Add(new Step04_Audio("Step 4", DebugLog, device, MediaSystem, this, "Step 4. Проверка звука. На устройство нужно подать звуковой сигнал. Этот сигнал идёт на тестовое приложение, которое его перенаправляет обратно на динамик устройства. То есть на устройстве будет проигрываться то, что подаётся ему на вход."));
            StepsAll.Add(new Step05_Leds("Step 5", DebugLog, device, MediaSystem, this, "Step 5. Проверка светодиодов. На устройстве должны загораться светодиоды так же, как и в тесте."));
            // The first step becomes current and is reset so its highlights and mixer state are
            // prepared.
            CurrentStep = StepsAll[0];

            // Reset first step
            _currentStep.ResetStep();
        }

        private void ChangeStep(bool goForward) {

            // Example: with five steps and the third current (index 2), Next moves to index 3 and
            // Back moves to index 1. At index 4 Next does nothing, and at index 0 Back does
            // nothing.
            var currentIndex = StepsAll.IndexOf(CurrentStep);

            if (goForward) {
                if (currentIndex + 1 < StepsAll.Count) {

                    if (!CurrentStep.CheckState()) {

                        MessageBox.Show("The current step is not complited.", "Next", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return;
                    }

                    // CompleteStep runs before the next step is reset, and the finished step is
                    // handed to the next step's ResetStep.
                    CurrentStep.CompleteStep();
                    StepsAll[currentIndex + 1].ResetStep(CurrentStep);
                    CurrentStep = StepsAll[currentIndex + 1];
                }
            }
            else {

                if (currentIndex - 1 >= 0) {
                    var next = StepsAll[currentIndex - 1];
                    // Going back resets the earlier step without checking the current one.
                    next.ResetStep();
                    CurrentStep = next;
                }
            }
        }
    }
}
