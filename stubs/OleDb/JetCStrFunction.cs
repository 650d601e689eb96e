// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): Jet's CStr function, given to
// SQLite as a SQL function.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// CStr(value): the value as text, dates in the general date form of the current culture.
    /// </summary>
    [SqliteFunction(Name = "CSTR", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class JetCStrFunction : SqliteFunction
    {
        public override object Invoke(object[] arrArgs)
        {
            object oValue = arrArgs[0];
            DateTime dDate;

            if (oValue == null || oValue is DBNull)
                return null;
            if (oValue is string && DateTime.TryParseExact((string)oValue, OleDbCommand.JetDateFormat,
                CultureInfo.InvariantCulture, DateTimeStyles.None, out dDate))
                return dDate.ToString();
            return Convert.ToString(oValue);
        }
    }
}
