/*
 * Supplies highlight rectangles for spelling results: the current text is split into distinct
 * words, each word the spell engine flags with HasError is searched among the control's glyph runs
 * with strong matching, and all found rectangles are returned to the base class, which passes them
 * to an AdornerSpellChecker.
 */
namespace RichTextModules.Behaviors
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using Adorners;
    using Helpers;
    using TractSpellChecker.SpellEngine;

    /// <summary>
    /// Implementation of the Text-Find-Logic for SpellCheck-Results
    /// </summary>
    public class SpellCheckerBehavior : TextSearchBehaviorBase
    {
        private readonly SpellCheckEngine _spellEngine = new SpellCheckEngine();

        protected override Type TAdorner { get { return typeof(AdornerSpellChecker); } }

        protected override List<Rect> GetTextSegments()
        {
            return GetWordsForSpellCheck();
        }

        private List<Rect> GetWordsForSpellCheck()
        {
            // Empty or missing text yields null, which the base treats as clearing the highlights.
            if (string.IsNullOrEmpty(CurrentText))
            {
                return null;
            }

            HashSet<string> words = SearchAlgorhytmHelper.ParseWords(CurrentText);
            List<Rect> lstRects = new List<Rect>();
            List<GlyphRunVisual> glyphs = VisualHelper.GetAllGlyphsImp(AssociatedObject);

            foreach (string word in words)
            {
                bool bCorrect = _spellEngine.HasError(word);

                if (bCorrect)
                {
                    lstRects.AddRange(FindTextRects(word, ref glyphs, true));
                }
            }

            return lstRects;
        }
    }
}
