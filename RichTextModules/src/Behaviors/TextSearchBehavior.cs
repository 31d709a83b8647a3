/*
 * Highlights every occurrence of the string in the TextSearch dependency property. Setting it runs
 * the change callback, which calls UpdateRects to restart the base's 100 ms timer; when it fires,
 * GetTextSegments collects the glyph runs, finds matches with strong matching off, and the
 * rectangles are drawn through an AdornerTextSearch.
 */
namespace RichTextModules.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Adorners;
    using Helpers;

    /// <summary>
    /// Implementation of the Text-Find-Logic for normal TextSearch
    /// </summary>
    public class TextSearchBehavior : TextSearchBehaviorBase
    {
        /// <summary>
        /// DependencyProperty for setting the Text to search (and re-search)
        /// </summary>
        public static readonly DependencyProperty TextSearchProperty = DependencyProperty.RegisterAttached("TextSearch", typeof(string), typeof(TextSearchBehavior), new PropertyMetadata(null, PropertyChangedCallback));

        protected override Type TAdorner { get { return typeof(AdornerTextSearch); } }

        protected override List<Rect> GetTextSegments()
        {
            return GetWordsForSpellCheck();
        }

        private List<Rect> GetWordsForSpellCheck()
        {
            // Null is returned when either the text or the search string is empty, so the adorner
            // is cleared rather than left showing old matches.
            if (string.IsNullOrEmpty(CurrentText) || string.IsNullOrEmpty(TextSearch))
            {
                return null;
            }

            List<GlyphRunVisual> glyphs = VisualHelper.GetAllGlyphsImp(AssociatedObject);
            List<Rect> lstRects = FindTextRects(TextSearch, ref glyphs, false);

            return lstRects;
        }

        public string TextSearch
        {
            get { return (string)GetValue(TextSearchProperty); }
            set { SetValue(TextSearchProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static and shared, so it casts the owner and ignores objects that
            // are not this behavior.
            TextSearchBehavior behavior = dependencyObject as TextSearchBehavior;
            if (behavior != null)
            {
                if (e.Property.Equals(TextSearchProperty))
                {
                    behavior.UpdateRects();
                }
            }
        }
    }
}
