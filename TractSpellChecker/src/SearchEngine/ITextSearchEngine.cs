/*
 * Contract for walking a RichTextBox's document word by word inside a segment set from two points,
 * returning accepted words with their on-screen rectangles.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace TractSpellChecker.SearchEngine
{
    internal interface ITextSearchEngine
    {
        FlowDocument Document { get; }

        RichTextBox RichTb { get; }

        bool IsEndPosition { get; }

        TextSearchResult GetNextWord(Predicate<string> textPredicate, double horizontalScrollOffset, double verticalScrollOffset);

        void SetSegment(Point startPoint, Point endPoint);
    }
}
