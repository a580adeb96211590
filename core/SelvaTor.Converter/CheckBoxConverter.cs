/*
 * A multi-binding converter: a true first value forces false, otherwise the second value is
 * returned. Both values must be bools. ConvertBack returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace SelvaTor.Converter
{
    public class CheckBoxConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            if (values != null)
            {
                // For example, (true, true) gives false and (false, true) gives true.
                if ((bool)values[0] == true)
                    return false;
            }
            return (bool)values[1];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
