/*
 * Shows one control group as a split container, with indicator views in the first panel and
 * buttons in the second. The constructor copies the group's settings and sets the splitter from
 * which of the two lists is empty. It then builds both child sets, lays them out, and widens the
 * control to the wider of the two layouts. Container resizes and splitter moves rerun both layout
 * passes. Button clicks become connect requests or preset or macro runs on the matrix control, and
 * commutation events from each button's data recolor the matching button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Solrovan;
using MatrixTypes;
using RouterManualControl.Properties;

namespace RouterManualControl.Layout
{
    public class IndicatorGroup : UserControl
    {
        private IGroup ctrlsGroup;
        private IMatrixControl matrixCtrl;
        private IIndicatorGroupSettings groupIndicatorSettings;
        private IButtonGroupSettings groupButtonSettings;
        private int maxTitleHeight;

        private IContainer components;
        private SplitContainer IndicatorSplitContainer;

        public IndicatorGroup(IMatrixControl matrix, IGroup group, ICommonIndicatorSettings settings, Rectangle rect, int titleHeight)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            matrixCtrl = matrix;
            ctrlsGroup = group;
            // Later layout and coloring read these clones, not the group's own settings objects.
            groupIndicatorSettings = (IIndicatorGroupSettings)group.IndicatorSettings.Clone();
            groupButtonSettings = (IButtonGroupSettings)group.ButtonSettings.Clone();
            Location = rect.Location;
            Height = rect.Height;
            maxTitleHeight = titleHeight;

            // Both lists non-empty, or both empty, keeps the half split (height 300 gives 150).
            // Only buttons gives 0, handing the height to the second panel. Only indicators gives
            // the full height to the first panel.
            int newSplitterDistance = Size.Height / 2;
            if (ctrlsGroup.Indicators.Count == 0 && ctrlsGroup.Buttons.Count != 0)
                newSplitterDistance = 0;
            if (ctrlsGroup.Indicators.Count != 0 && ctrlsGroup.Buttons.Count == 0)
                newSplitterDistance = Size.Height;
            IndicatorSplitContainer.SplitterDistance = newSplitterDistance;

            CreateIndicators(ctrlsGroup.Indicators, settings);
            CreateButtons(ctrlsGroup.Buttons);

            // Only the width is taken from the layouts, as the larger X reached by either panel;
            // the height stays as set from rect.
            Size indcrSz = ResizeIndicatorsPanel();
            Size btnSz = ResizeButtonsPanel();
            Size = indcrSz.Width > btnSz.Width ? new Size(indcrSz.Width, Size.Height) : new Size(btnSz.Width, Size.Height);
        }

        public int SplitterDistance
        {
            get { return IndicatorSplitContainer.SplitterDistance; }
            set { IndicatorSplitContainer.SplitterDistance = value; }
        }

        private void CreateIndicators(List<IIndicatorData> indicators, ICommonIndicatorSettings settings)
        {
            foreach (IIndicatorData indicator in indicators)
            {
                // Each view shares the group's cloned indicator settings and the common title
                // height.
                var indctrCtrl = new IndicatorlViewCtrl(maxTitleHeight, indicator, groupIndicatorSettings);
                // Передаем настройки отображения индикатора
                ((ITunable)indctrCtrl).TunableSettings = settings;

                IndicatorSplitContainer.Panel1.Controls.Add(indctrCtrl);
            }
        }

        private Size ResizeIndicatorsPanel()
        {
            // Only IndicatorlViewCtrl children are placed below; with no children at all the panel
            // reports a zero size.
            int count = IndicatorSplitContainer.Panel1.Controls.Count;
            if (count == 0)
                return new Size(0, 0);

            // Отступ слева и между элементами
            int offset = 15;
            // Отступ от верха и от низа контейнера
            int vTopOffset = 15;
            // Размер отступов по краям
            int imagineOffset = 30;
            // Минимальная высота индикаторов
            int maxHeight = 100;
            // Маскимальная ширина индикатора
            int maxWidth = 110;
            // Самая маленькая ширина индикаторов
            int minWidth = 35;

            int parentWidth = IndicatorSplitContainer.Panel1.Width;
            int parentHeight = IndicatorSplitContainer.Panel1.Height;

            // Splits the width left after gaps and edge margins evenly, then clamps to 35..110.
            // With 3 indicators and a 400 px panel: (400 - 30 - 30) / 3 = 113, clamped to 110.
            int width = (parentWidth - (count - 1) * offset - imagineOffset) / count;
            width = width > maxWidth ? maxWidth : width;
            width = width < minWidth ? minWidth : width;

            // Total row width at the chosen size; if it fits, the spare space is split on both
            // sides. Continuing the example: 330 + 30 + 30 = 390, so centerOffset = (400 - 390 +
            // 30) / 2 = 20. Never less than 15.
            int startXpos = width * count + imagineOffset + offset * (count - 1);
            int halfImagineOffset = imagineOffset / 2;
            int centerOffset = parentWidth > startXpos
                ? (parentWidth - startXpos + imagineOffset) / 2
                : halfImagineOffset;
            centerOffset = centerOffset < halfImagineOffset
                ? halfImagineOffset
                : centerOffset;

            // Пробуем подогнать высоту индикаторов под контейнер
            int height = IndicatorSplitContainer.SplitterDistance - (vTopOffset) * 2;
            // Together with the next line this keeps the height at least 100, even when the
            // splitter leaves less room.
            height = height > maxHeight ? height : maxHeight;
            height = height < maxHeight ? maxHeight : height;

            Point location = new Point(centerOffset, vTopOffset);
            // Теперь подгоняем индикаторы под размер
            foreach (Control control in IndicatorSplitContainer.Panel1.Controls)
            {
                IndicatorlViewCtrl crt = control as IndicatorlViewCtrl;

                if (crt == null)
                    continue;

                crt.Location = location;
                var sz = new Size(width, height);
                crt.Size = sz;

                // The X after the last indicator is the returned width, e.g. 20 + 3 × (15 + 110) =
                // 395.
                location.X = location.X + offset + width;
            }

            return new Size(location.X, parentHeight);
        }

        /// <summary>
        /// Only Button-type buttons are clickable; indicators are shown flat and disabled, but all of
        /// them still follow route state for highlighting.
        /// </summary>
        private void CreateButtons(List<IButtonData> buttons)
        {
            // The size limits match the 35 and 250 bounds used by ResizeButtonsPanel.
            foreach (IButtonData button in buttons)
            {
                var btn = new Button();
                btn.Text = button.UserName;
                btn.Tag = button;
                btn.MinimumSize = new Size(35, 35);
                btn.MaximumSize = new Size(250, 55);
                if (button.ButtonSettings.ButtonType == ButtonType.Button)
                {
                    btn.Click += OnButtonClick;
                }
                else
                {
                    btn.FlatStyle = FlatStyle.Flat;
                    btn.Enabled = false;
                }

                // The same per-button or group color choice is used by OnCommutationEvent to
                // restore the normal color.
                if (button.ButtonSettings.OverrideCmnSettings)
                {
                    btn.Font = button.ButtonSettings.TextFont;
                    btn.ForeColor = button.ButtonSettings.TextColor;
                    btn.BackColor = button.ButtonSettings.ButtonColor;
                }
                else
                {
                    btn.Font = groupButtonSettings.TextFont;
                    btn.ForeColor = groupButtonSettings.TextColor;
                    btn.BackColor = groupButtonSettings.ButtonColor;
                }

                // Every button, clickable or not, is subscribed so it can be highlighted when its
                // route state matches.
                button.OnCommutationEvent += OnCommutationEvent;
                IndicatorSplitContainer.Panel2.Controls.Add(btn);
            }
        }

        /// <summary>
        /// Finds the button by reference equality of its Tag with the event's data. A match paints
        /// the highlight color; otherwise it restores the base color. Stops at the first match.
        /// </summary>
        private void OnCommutationEvent(IButtonData item, bool stateEquals)
        {
            foreach (Control control in IndicatorSplitContainer.Panel2.Controls)
            {
                Button btn = control as Button;
                if (btn != null && btn.Tag == item)
                {
                    btn.BackColor = stateEquals
                        ? item.ButtonSettings.HighlightColor
                        : item.ButtonSettings.OverrideCmnSettings
                        ? item.ButtonSettings.ButtonColor
                        : groupButtonSettings.ButtonColor;
                    break;
                }
            }
        }

        private Size ResizeButtonsPanel()
        {
            int buttonCount = IndicatorSplitContainer.Panel2.Controls.Count;
            // Columns come from the group settings, or 1 when they are missing or not positive.
            // They are then capped at the button count, so zero buttons return a zero size.
            int columns = (groupButtonSettings != null && groupButtonSettings.Columns > 0) ? groupButtonSettings.Columns : 1;
            int MIN_BUTTON_WIDTH = 35;
            int MAX_BUTTON_WIDTH = 250;
            int imagineOffset = 20;
            int hzOffset = 15;
            int vOffset = 15;
            int minHeight = 35;

            if (buttonCount < columns)
                columns = buttonCount;

            // Нет кнопок - нет разговора
            if (columns <= 0)
                return new Size(0, 0);

            int panelHeight = IndicatorSplitContainer.Panel2.Height;
            // Вычисляет, сколько нужно, чтобы вместить кнопки в ширину
            int requiredWidth = MAX_BUTTON_WIDTH*columns + imagineOffset + hzOffset*(columns - 1);
            int halfImagineOffset = imagineOffset/2;
            int centerOffset = Size.Width > requiredWidth
                ? (Size.Width - requiredWidth + imagineOffset)/2
                : halfImagineOffset;
            centerOffset = centerOffset < halfImagineOffset
                ? halfImagineOffset
                : centerOffset;

            // Uses the whole control's width, not the panel's. Example: width 600, 2 columns: (600
            // - 15 - 20) / 2 = 282, clamped to 250. Centering gives (600 - 535 + 20) / 2 = 42.
            int width = (Size.Width - (columns - 1)*hzOffset - imagineOffset)/columns;
            width = width > MAX_BUTTON_WIDTH ? MAX_BUTTON_WIDTH : width;
            width = width < MIN_BUTTON_WIDTH ? MIN_BUTTON_WIDTH : width;

            int row = 0;
            int maxX = 0;
            Point loc = new Point(centerOffset, 10);
            
            foreach (Control control in IndicatorSplitContainer.Panel2.Controls)
            {
                Button button = control as Button;

                if (button == null)
                    continue;

                // Wraps to a new row 50 px lower once a row holds `columns` buttons. With 3
                // buttons in 2 columns, the third starts at (42, 60).
                if (row >= columns)
                {
                    row = 0;
                    loc = new Point(centerOffset, loc.Y + minHeight + vOffset);
                }

                button.Location = loc;
                button.Size = new Size(width, minHeight);

                loc.X = loc.X + hzOffset + width;
                // In the example above, maxX ends at 42 + 2 × (15 + 250) = 572, which is returned
                // as the width.
                maxX = Math.Max(maxX, loc.X);
                ++row;
            }

            return new Size(maxX, panelHeight);
        }

        /// <summary>
        /// Each check that fails ends the click silently or after a message box. Those checks are
        /// no matrix, a missing Tag, a declined approval, a declined protected pin, or an unknown
        /// preset or macro.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if (matrixCtrl == null)
            {
                MessageBox.Show(Resources.NoActiveMatrix, Resources.Warning,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            var btn = sender as Button;
            
            if (btn == null)
                return;

            var button = btn.Tag as IButtonData;
            if (button == null)
                return;

            if(button.ButtonSettings.ApproveAction)
            {
                DialogResult res = MessageBox.Show(Resources.ExecuteCommutationQuest, Resources.Warning,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                if (res == DialogResult.Cancel)
                    return;
            }

            if (button.Action is ICommutationAction)
            {
                var action = button.Action as ICommutationAction;

                // A true result means the output pin is protected; the user must press OK on a
                // prompt showing the pin name before the connect request is sent.
                bool hasBlocked = ProtectedPinChecker.CheckProtectedPin(matrixCtrl, action.OutputPin.Id);

                if (hasBlocked
                    && DialogResult.Cancel ==
                    MessageBox.Show(string.Format(Resources.BlockedPinExists, 
                                                  string.Format("\r\n\r\n{0}\r\n\r\n", action.OutputPin.UserName)), 
                                    Resources.QuestionStr,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
                    return;

                matrixCtrl.SetConnectRequest(action);
            }
            else if (button.Action is IPresetAction)
            {
                var action = button.Action as PresetAction;
                var preset = matrixCtrl.PresetManager.Find(action.Preset.Id) as PresetItem;
                if (preset == null)
                {
                    MessageBox.Show(Resources.CantFindPreset, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A false result from the preset or macro pin check cancels execution; the checker
                // handles any prompt itself.
                if (!ProtectedPinChecker.CheckProtectedPinInPreset(matrixCtrl, preset))
                    return;
                matrixCtrl.PresetManager.ExecuteItem(preset);
            }
            else if (button.Action is IMacrosAction)
            {
                var action = button.Action as MacrosAction;
                var macros = matrixCtrl.MacrosManager.Find(action.Macros.Id) as MacrosItem;
                if (macros == null)
                {
                    MessageBox.Show(Resources.CantFindMacros, Resources.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!ProtectedPinChecker.CheckProtectedPinInMacros(matrixCtrl, macros))
                    return;
                matrixCtrl.MacrosManager.ExecuteItem(macros);
            }
        }

        /// <summary>
        /// Both layouts rerun on every container resize; the indicator pass reads panel sizes and
        /// the button pass reads the control width.
        /// </summary>
        private void OnContainerResize(object sender, EventArgs e)
        {
            ResizeIndicatorsPanel();
            ResizeButtonsPanel();
        }

        private void OnSplitterMoved(object sender, SplitterEventArgs e)
        {
            ResizeIndicatorsPanel();
            ResizeButtonsPanel();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The second panel is fixed, so resizing the container changes only the first panel. The
        /// resize and splitter handlers are wired here, so layout reruns after construction.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(IndicatorGroup));
            IndicatorSplitContainer = new SplitContainer();
            ((ISupportInitialize)IndicatorSplitContainer).BeginInit();
            IndicatorSplitContainer.SuspendLayout();
            SuspendLayout();

            IndicatorSplitContainer.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(IndicatorSplitContainer, "IndicatorSplitContainer");
            IndicatorSplitContainer.FixedPanel = FixedPanel.Panel2;
            IndicatorSplitContainer.Name = "IndicatorSplitContainer";
            IndicatorSplitContainer.SplitterMoved += OnSplitterMoved;
            IndicatorSplitContainer.Resize += OnContainerResize;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(IndicatorSplitContainer);
            Name = "IndicatorGroup";
            ((ISupportInitialize)IndicatorSplitContainer).EndInit();
            IndicatorSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
