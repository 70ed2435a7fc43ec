/*
 * Formats a date by the given pattern in the invariant culture, so the output ignores the
 * machine's culture.
 */
namespace Bralerio.Shared.VMGold
{
    using System;
    using System.Globalization;

    public static class DateLibrary
    {
        public static string ConvertDateToString(DateTime date, string format)
        {
            return date.ToString(format, CultureInfo.InvariantCulture);
        }
    }
}
