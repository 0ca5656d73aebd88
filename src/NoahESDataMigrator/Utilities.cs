using System;

namespace NoahESDataMigrator
{
    public static class Utilities
    {
        /// <summary>
        /// True for a DateTime or a string that parses as a date; null, DBNull and anything else
        /// are false.
        /// </summary>
        public static bool IsDate(object value)
        {
            if (value is DateTime) return true;

            return value is string text && DateTime.TryParse(text, out _);
        }
    }
}
