/*
 * Each method first treats null and DBNull as missing, then parses the trimmed ToString of the
 * value.
 */
using System;

namespace EvreTix.Common
{
    /// <summary>
    /// 类型转换：传入任意对象，转换失败时返回默认值，不抛出异常
    /// </summary>
    public static class DataConverter
    {
        public static int CLng(object input)
        {
            return CLng(input, 0);
        }

        public static int CLng(object input, int defaultValue)
        {
            if (input == null || input is DBNull) return defaultValue;
            int result;
            // Whole-number text parses directly, so " 42 " gives 42.
            if (int.TryParse(input.ToString().Trim(), out result)) return result;
            double d;
            // Fallback for decimal text: "3.7" parses as a double and truncates to 3, and "-2.9"
            // to -2. Values beyond the int range, such as "1e12", return the default instead of
            // overflowing.
            if (double.TryParse(input.ToString().Trim(), out d) && d >= int.MinValue && d <= int.MaxValue) return (int)d;
            return defaultValue;
        }

        public static double CDouble(object input)
        {
            if (input == null || input is DBNull) return 0;
            double result;
            return double.TryParse(input.ToString().Trim(), out result) ? result : 0;
        }

        public static decimal CDecimal(object input)
        {
            if (input == null || input is DBNull) return 0;
            decimal result;
            return decimal.TryParse(input.ToString().Trim(), out result) ? result : 0;
        }

        public static DateTime CDate(object input)
        {
            // Unlike the other converters, a missing or unparseable date gives the current time,
            // not a minimum value.
            if (input == null || input is DBNull) return DateTime.Now;
            if (input is DateTime) return (DateTime)input;
            DateTime result;
            return DateTime.TryParse(input.ToString().Trim(), out result) ? result : DateTime.Now;
        }

        public static bool CBool(object input)
        {
            if (input == null || input is DBNull) return false;
            string s = input.ToString().Trim().ToLower();
            // Matching ignores case after trimming, so a boxed true ("True") and "ON" both give
            // true. Anything else, including "0" and "no", gives false.
            return s == "1" || s == "true" || s == "yes" || s == "on";
        }
    }
}
