/*
 * One-way WPF converters that turn values into display text. Integers and booleans become the
 * localized On or Off string, and a count of seconds becomes a days.hours:minutes:seconds string.
 * A value of any other type yields an empty string, and every ConvertBack returns null.
 */
using SinusGenerator.UI.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SinusGenerator.UI.Views.Utils
{
    /// <summary>
    /// 0 = Off,
    /// != 0 = On
    /// </summary>
    public class IntStateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (value is int number)
            {
                // Any non-zero value, negative ones included, shows On.
                return number != 0 ? Resources.On : Resources.Off;
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// true = On,
    /// false = Off
    /// </summary>
    public class BoolToTextConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (value is bool switch_state)
            {
                return !switch_state ? Resources.Off : Resources.On;
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }

    public class LongToTimeSpanConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            if (!(value is long number))
            {
                return "";
            }
            // The long is read as seconds; for example 90061 is 1 day, 1 hour, 1 minute and 1
            // second.
            var time_span = TimeSpan.FromSeconds(number);
            int days = (int)Math.Floor(time_span.TotalDays);
            // Days are taken modulo 100, so 90061 shows 01.01:01:01, while 8640000 seconds (100
            // days) wraps to 00.00:00:00.
            return $"{days % 100:00}.{time_span.Hours:00}:{time_span.Minutes:00}:{time_span.Seconds:00}";
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
