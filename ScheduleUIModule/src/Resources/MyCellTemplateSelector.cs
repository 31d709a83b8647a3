/*
 * Chooses the cell template for the schedule list from the column name and from flags that
 * SchedulesDataProvider puts on nodes. Title cells of nodes flagged HasExpander get the expander
 * template, StartTime cells get a block, footer or item template, Modification has a single
 * template, and every other column uses the default. Templates are looked up in Dic by fixed keys.
 */
using Controls;
using Controls.Selectors;
using Controls.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ScheduleUIModule.Resources
{
    public class MyCellTemplateSelector : NodeListViewCellTemplateSelector
    {
        public ResourceDictionary Dic { get; set; }
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var cell = item as CellView;
            // Any item that is not a CellView, including null, throws instead of falling back to a
            // default template.
            if (cell == null)
                throw new InvalidCastException();

            if (Dic == null)
                throw new ArgumentNullException("Не задан словарь шаблонов.");
         
            switch (cell.ColumnName)
            {
                case "Title":
                    // The is-bool check keeps a null or non-bool flag from throwing on the
                    // unboxing cast and treats it as false.
                    if (cell.Owner.Source["HasExpander"] is bool
                        && ((bool)cell.Owner.Source["HasExpander"]))
                        return (DataTemplate)Dic["ExpanderTemplate"];
                    else
                        return (DataTemplate)Dic["DefaultCellViewKey"];

                case "StartTime":
                    //Вывод ячейки блока детей
                    if (cell.Owner.HasChild)
                        return (DataTemplate)Dic["Block_Start"];
                    else
                        //элемент расписания внутри блока
                        if (cell.Owner.Source["IsItemFooter"] is bool
                            && (bool)cell.Owner.Source["IsItemFooter"])
                            return (DataTemplate) Dic["Item_Footer_Start"];
                        else
                            return (DataTemplate) Dic["Item_Start"];

                case "Modification":
                    return (DataTemplate) Dic["Item_Modification"];
                    
                default:
                    return (DataTemplate)Dic["DefaultCellViewKey"];
            }
        }
    }
}
