/*
 * Each getter reads the column by name once and compares it with DBNull before converting. A NULL
 * column gives 0, false, MinValue, null or the chosen string instead of a conversion exception.
 */
using System;
using System.Data;

namespace LormeVan.DC
{
    /// <summary>
    /// Reads a column by name, turning NULL into a default and converting the stored type
    /// (e.g. real or money) to the one asked for.
    /// </summary>
    public static class DataReaderHelper
    {
        public static int GetInt32(IDataRecord rd, string colonna)
        {
            object v = rd[colonna];
            return v == DBNull.Value ? 0 : Convert.ToInt32(v);
        }

        public static decimal GetDecimal(IDataRecord rd, string colonna)
        {
            object v = rd[colonna];
            return v == DBNull.Value ? 0m : Convert.ToDecimal(v);
        }

        public static bool GetBoolean(IDataRecord rd, string colonna)
        {
            object v = rd[colonna];
            // Short-circuits on NULL, so Convert is called only for a real value.
            return v != DBNull.Value && Convert.ToBoolean(v);
        }

        /// <summary>
        /// DateTime.MinValue stands for NULL here; GetNullableDateTime keeps NULL as null instead.
        /// </summary>
        public static DateTime GetDateTime(IDataRecord rd, string colonna)
        {
            object v = rd[colonna];
            return v == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(v);
        }

        public static DateTime? GetNullableDateTime(IDataRecord rd, string colonna)
        {
            object v = rd[colonna];
            return v == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(v);
        }

        /// <summary>
        /// Passing a non-empty predefinito lets a caller tell a NULL column from an empty stored
        /// string. By default both read as empty.
        /// </summary>
        public static string GetString(IDataRecord rd, string colonna, string predefinito = "")
        {
            object v = rd[colonna];
            return v == DBNull.Value ? predefinito : Convert.ToString(v);
        }
    }
}
