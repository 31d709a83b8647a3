/*
 * Provides a formatting toolbar that drives whichever RichTextBox is assigned to
 * RichTextboxInstance. Assigning a box subscribes RichTextControl_SelectionChanged, which sets the
 * toggle buttons and font combo boxes from the formatting of the current selection. The click and
 * drop-down handlers work the other way, writing formatting onto that selection. Print copies the
 * document into a modal preview window, and the zoom slider scales the box and refreshes its
 * search behaviors. Most handlers first call CheckRichControl and return early while no box is
 * attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.Linq;
using RichTextModules.Helpers;

namespace RichTextModules.EditPanel
{
    public partial class RichTextBoxEditPanel : UserControl
    {
        /// <summary>
        /// Changing this value runs OnSetRichTextboxInstance, which is where the panel starts
        /// listening to the box's selection changes.
        /// </summary>
        public static readonly DependencyProperty RichTextboxInstanceProperty =
            DependencyProperty.RegisterAttached("RichTextboxInstance", typeof(RichTextBox), typeof(RichTextBoxEditPanel),
             new PropertyMetadata(null, OnSetRichTextboxInstance));

        public RichTextBoxEditPanel()
        {
            InitializeComponent();
        }

        public RichTextBox RichTextboxInstance
        {
            get { return (RichTextBox)GetValue(RichTextboxInstanceProperty); }
            set { SetValue(RichTextboxInstanceProperty, value); }
        }

        /// <summary>
        /// Passed to FlowDocument.Copy when printing; when it is null, each copied ContentControl
        /// keeps the template selector of the control it was copied from.
        /// </summary>
        public static readonly DependencyProperty BlockUIPrintTemplateSelectorProperty =
          DependencyProperty.RegisterAttached("BlockUIPrintTemplateSelector", typeof(DataTemplateSelector), typeof(RichTextBoxEditPanel), new PropertyMetadata(null));

        public DataTemplateSelector BlockUIPrintTemplateSelector
        {
            get { return (DataTemplateSelector)GetValue(BlockUIPrintTemplateSelectorProperty); }
            set { SetValue(BlockUIPrintTemplateSelectorProperty, value); }
        }

        private static void OnSetRichTextboxInstance(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var newrichtext = e.NewValue as RichTextBox;
            // Clearing the property, so that the new value is null, subscribes nothing.
            if (d is RichTextBoxEditPanel richTextBoxEditPanel && newrichtext != null)
            {
                // Removing the handler before adding it means one selection change updates the
                // buttons only once, even if this box was subscribed before.
                newrichtext.SelectionChanged -= richTextBoxEditPanel.RichTextControl_SelectionChanged;
                newrichtext.SelectionChanged += richTextBoxEditPanel.RichTextControl_SelectionChanged;
            }
        }

        private void ToolStripButtonOpen_Click(object sender, RoutedEventArgs e)
        {

        }

        private void ToolStripButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            var printPreviewWindow = new PrintPreviewWindow();
            // A WPF block can belong to only one document, so the preview is given a copy rather
            // than the editor's live document.
            var selectedDocument = RichTextboxInstance.Document.Copy(BlockUIPrintTemplateSelector);
            printPreviewWindow.DataContext = selectedDocument;
            // The nearest Window among the panel and its ancestors becomes the owner, so the modal
            // preview stays above it; if there is none, the dialog opens without an owner.
            var window = this.GetSelfAndAncestors().FirstOrDefault(c => c is Window) as Window;
            if (window != null)
            {
                printPreviewWindow.Owner = window;
            }

            printPreviewWindow.ShowDialog();
        }


        private void Fontheight_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            // The combo items are read as strings, and the size is passed as that text; with no
            // item chosen the selection is left unchanged.
            var selitem = (string)Fontheight.SelectedItem;
            if (selitem != null)
            {
                RichTextboxInstance.Selection.ApplyPropertyValue(Control.FontSizeProperty, selitem);
                // Focus goes back to the editor so typing continues in the newly formatted
                // selection.
                RichTextboxInstance.Focus();
            }
        }


        private void Fonttype_DropDownClosed(object sender, EventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            var selitem = (string)Fonttype.SelectedItem;
            if (selitem != null)
            {
                RichTextboxInstance.Selection.ApplyPropertyValue(Control.FontFamilyProperty, selitem);
                RichTextboxInstance.Focus();
            }
        }
        private void SliderScale_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (RichTextboxInstance != null)
            {
                // An existing ScaleTransform is reused; any other kind of LayoutTransform, or
                // none, is replaced. For example, a slider value of 1.5 scales both axes to 150%.
                var scaleTransform = RichTextboxInstance.LayoutTransform as ScaleTransform;
                if (scaleTransform == null)
                {
                    RichTextboxInstance.LayoutTransform = new ScaleTransform(e.NewValue, e.NewValue);
                }
                else
                {
                    scaleTransform.ScaleX = e.NewValue;
                    scaleTransform.ScaleY = e.NewValue;
                }

                // The rectangles kept by the search behaviors depend on layout, so they are
                // recomputed after every zoom change.
                var textSearchBehaviorBase =
                    Interaction.GetBehaviors(RichTextboxInstance).Where(
                        c => c is Behaviors.TextSearchBehaviorBase);

                foreach (var searchBehavior in textSearchBehaviorBase.Cast<Behaviors.TextSearchBehaviorBase>())
                {
                    searchBehavior.UpdateRects();
                }

            }
        }
        private void ToolStripButtonStrikeout_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            // Applying either value replaces the whole decoration collection of the range, so
            // another decoration on it, such as underline, is removed too.
            var textrange = new TextRange(RichTextboxInstance.Selection.Start, RichTextboxInstance.Selection.End);
            var decorationsParam = RichTextboxInstance.Selection.GetPropertyValue(Inline.TextDecorationsProperty) as TextDecorationCollection;
            // A mixed selection returns a value that is not a TextDecorationCollection, so `as`
            // gives null and strikethrough is applied.
            if ((decorationsParam == null) || (!decorationsParam.Equals(TextDecorations.Strikethrough)))
            {
                decorationsParam = TextDecorations.Strikethrough;
            }
            else
            {
                decorationsParam = new TextDecorationCollection();
            }

            textrange.ApplyPropertyValue(Inline.TextDecorationsProperty, decorationsParam);
        }


        private void ToolStripButtonTextcolor_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            var colorDialog = new ColorPicker.ColorDialog();
            // Color is applied only when the dialog returns true.
            if (colorDialog.ShowDialog().Value)
            {
                var textrange = new TextRange(RichTextboxInstance.Selection.Start, RichTextboxInstance.Selection.End);
                // Sets the text color of the selected range.
                textrange.ApplyPropertyValue(FlowDocument.ForegroundProperty, new SolidColorBrush(colorDialog.SelectedColor));
            }
        }


        private void ToolStripButtonBackcolor_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            var colorDialog = new ColorPicker.ColorDialog();
            if (colorDialog.ShowDialog().Value)
            {
                var textrange = new TextRange(RichTextboxInstance.Selection.Start, RichTextboxInstance.Selection.End);
                // Sets the background brush of the selected range.
                textrange.ApplyPropertyValue(FlowDocument.BackgroundProperty, new SolidColorBrush(colorDialog.SelectedColor));
            }
        }

        private void ToolStripButtonAlignLeft_Click(object sender, RoutedEventArgs e)
        {
            // Only unchecks the button if it is checked; no alignment is applied here.
            ReCheckToolTipButton(ToolStripButtonAlignLeft);
        }

        private void ToolStripButtonAlignCenter_Click(object sender, RoutedEventArgs e)
        {
            ReCheckToolTipButton(ToolStripButtonAlignCenter);
        }

        private void ToolStripButtonAlignRight_Click(object sender, RoutedEventArgs e)
        {
            ReCheckToolTipButton(ToolStripButtonAlignRight);
        }

        private void ToolStripButtonSubscript_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            // A selection with mixed baselines does not return a BaselineAlignment, so it is set
            // to subscript; a selection that is wholly subscript goes back to baseline.
            var tmpobj = RichTextboxInstance.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);
            var baseproperty = tmpobj is BaselineAlignment && (BaselineAlignment)tmpobj == BaselineAlignment.Subscript
                ? BaselineAlignment.Baseline
                : BaselineAlignment.Subscript;
            RichTextboxInstance.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, baseproperty);
        }

        private void ToolStripButtonSuperscript_Click(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            // Works like subscript: a selection that is wholly superscript goes back to baseline,
            // and any other value becomes superscript.
            var tmpobj = RichTextboxInstance.Selection.GetPropertyValue(Inline.BaselineAlignmentProperty);
            var baseproperty = tmpobj is BaselineAlignment && (BaselineAlignment)tmpobj == BaselineAlignment.Superscript
                ? BaselineAlignment.Baseline
                : BaselineAlignment.Superscript;
            RichTextboxInstance.Selection.ApplyPropertyValue(Inline.BaselineAlignmentProperty, baseproperty);
        }


        private void RichTextControl_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (!this.CheckRichControl())
            {
                return;
            }

            var textrange = new TextRange(RichTextboxInstance.Selection.Start, RichTextboxInstance.Selection.End);
            // Values are compared as text, so a mixed selection, whose value is not a FontWeight,
            // leaves Bold unchecked.
            if (textrange.GetPropertyValue(TextElement.FontWeightProperty).ToString() == "Bold")
            {
                ToolStripButtonBold.IsChecked = true;
            }
            else
            {
                ToolStripButtonBold.IsChecked = false;
            }
            if (textrange.GetPropertyValue(TextElement.FontStyleProperty).ToString() == "Italic")
            {
                ToolStripButtonItalic.IsChecked = true;
            }
            else
            {
                ToolStripButtonItalic.IsChecked = false;
            }
            // This compares references with the shared static decoration collections, so only a
            // range carrying exactly that collection counts as underlined.
            if (textrange.GetPropertyValue(Inline.TextDecorationsProperty) == TextDecorations.Underline)
            {
                ToolStripButtonUnderline.IsChecked = true;
            }
            else
            {
                ToolStripButtonUnderline.IsChecked = false;
            }
            if (textrange.GetPropertyValue(Inline.TextDecorationsProperty) == TextDecorations.Strikethrough)
            {
                ToolStripButtonStrikeout.IsChecked = true;
            }
            else
            {
                ToolStripButtonStrikeout.IsChecked = false;
            }


            // The alignment buttons are only ever checked here, never unchecked.
            if (textrange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Left")
            {
                ToolStripButtonAlignLeft.IsChecked = true;
            }


            if (textrange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Center")
            {
                ToolStripButtonAlignCenter.IsChecked = true;
            }


            if (textrange.GetPropertyValue(FlowDocument.TextAlignmentProperty).ToString() == "Right")
            {
                ToolStripButtonAlignRight.IsChecked = true;
            }


            try
            {
                // On a mixed selection the value is not a BaselineAlignment and the cast throws,
                // so the catch leaves both buttons unchecked.
                switch ((BaselineAlignment)textrange.GetPropertyValue(Inline.BaselineAlignmentProperty))
                {

                    case BaselineAlignment.Subscript:
                        ToolStripButtonSubscript.IsChecked = true;
                        ToolStripButtonSuperscript.IsChecked = false;
                        break;
                    case BaselineAlignment.Superscript:
                        ToolStripButtonSubscript.IsChecked = false;
                        ToolStripButtonSuperscript.IsChecked = true;
                        break;
                    default:
                        ToolStripButtonSubscript.IsChecked = false;
                        ToolStripButtonSuperscript.IsChecked = false;
                        break;
                }
            }
            catch (Exception)
            {
                ToolStripButtonSubscript.IsChecked = false;
                ToolStripButtonSuperscript.IsChecked = false;
            }


            // The family and size are selected by their text; a selection with mixed fonts
            // produces text that matches no combo item.
            Fonttype.SelectedValue = textrange.GetPropertyValue(FlowDocument.FontFamilyProperty).ToString();
            Fontheight.SelectedValue = textrange.GetPropertyValue(FlowDocument.FontSizeProperty).ToString();
        }



        private void ReCheckToolTipButton(System.Windows.Controls.Primitives.ToggleButton but)
        {
            // Acts only when the button is checked, leaving an unchecked or indeterminate button
            // as it is.
            if ((but.IsChecked == true) && (but.IsChecked != null))
            {
                but.IsChecked = false;
                but.IsChecked = false;
            }
        }
        private bool CheckRichControl()
        {
            if (RichTextboxInstance == null)
            {
                // In debug builds this raises an assertion; either way it returns false, so the
                // caller exits without touching the editor.
                TORBEVIA.Diagnostics.Debug.Assert(RichTextboxInstance != null, "RichTextboxInstance == null");
                return false;
            }
            return true;
        }

    }
}
