/*
 * Answers whether a button's state flags pass the check named by the parameter, for binding to a
 * boolean property.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using NJM.Model;

namespace BriraVik.Converters 
{
    public class CheckAwaitingStateConverter : IValueConverter 
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var param = parameter as string;
            // An unset binding source counts as no match.
            if(value == DependencyProperty.UnsetValue)
                return false;

            if(param == "awaiting") 
            {
                // Only exact flag values match: "awaiting" accepts Awaiting alone or with Next,
                // but not Next alone, and any further flag makes the value miss.
                switch((ButtonStates)value) 
                {
                    case ButtonStates.Awaiting:
                    case ButtonStates.Awaiting | ButtonStates.Next:
                        return true;
                    default:
                        break;
                }
            }                
            else if(param == "next") 
            {
                // "next" is the looser check and is also true for Next without Awaiting.
                switch((ButtonStates)value) 
                {
                    case ButtonStates.Awaiting:
                    case ButtonStates.Next:
                    case ButtonStates.Awaiting | ButtonStates.Next:
                        return true;
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

}
