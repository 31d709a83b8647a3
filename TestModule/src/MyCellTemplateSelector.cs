/*
 * Chooses a cell template from the row's flags and the cell's column name. It checks the
 * begin-list, block-end and block-begin flags in that order, then falls back to a plain Title
 * template and finally the base default.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Controls.ViewModels;
using Controls.Selectors;

namespace TestModule
{
    class MyCellTemplateSelector : NodeListViewCellTemplateSelector
    {
        public DataTemplate BlockTitleTemplate { get; set; }
        public DataTemplate BlockTimeTemplate { get; set; }
        public DataTemplate BlockEndTemplate { get; set; }
        public DataTemplate BeginListTemplate { get; set; }
        public DataTemplate TitleTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var v = item as CellView;
            if (v == null)
            {
                // Any item that is not a CellView, including null, is rejected with an exception
                // rather than given the default template.
                throw new InvalidCastException();
            }

            bool isBeginList = GetValue<bool>(v, "IsBeginList");
            if (isBeginList && v.ColumnName == "Title")
                return BeginListTemplate;

            bool isBlockEnd = GetValue<bool>(v, "IsBlockEnd");
            if (isBlockEnd && v.ColumnName == "Title")
                return BlockEndTemplate;

            bool isBlockBegin = GetValue<bool>(v, "IsBlockBegin");
            // Block-begin rows get special templates only for Duration and Title. Their Start
            // cell, for example, falls through the checks below and ends at DefaultTemplate.
            if (isBlockBegin)
                switch (v.ColumnName)
                {
                    case "Duration":
                        return BlockTimeTemplate;
                    case "Title":
                        return BlockTitleTemplate;
                }
            if (v.ColumnName == "Title")
                return TitleTemplate;

            return base.DefaultTemplate;
        }
    }
}
