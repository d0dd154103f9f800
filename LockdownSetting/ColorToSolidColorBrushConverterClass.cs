/*
 * Binding converter that turns a Color into a SolidColorBrush. Null or any non-Color value yields
 * null, and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace LockdownSetting
{
    public class ColorToSolidColorBrushConverterClass : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if(value == null)
                {
                    return null;
                }
                else if(value is Color)
                {
                    // A new brush is created on each conversion, so bound elements never share a
                    // brush instance.
                    return new SolidColorBrush((Color)value);
                }
            }
            catch(Exception err)
            {
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
