// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): a SQL command. The Jet SQL is
// rewritten by rule into SQLite's and run through Mono.Data.Sqlite.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A command on an OleDbConnection. Nothing is held between statements, so a disposed command
    /// stays usable, as DBDataHelper expects.
    /// </summary>
    public class OleDbCommand
    {
        #region Fields
        /// <summary>
        /// How a Date/Time value is kept in the file: sortable text.
        /// </summary>
        internal const string JetDateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        private static readonly Regex moGuidLiteral = new Regex(@"\{([0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12})\}");
        private static readonly Regex moTextLiteral = new Regex("('(?:[^']|'')*')");
        private static readonly Regex moPlaceholder = new Regex(@"@\w+");
        private OleDbParameterCollection moParameters = new OleDbParameterCollection();
        #endregion

        #region Properties
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        /// <summary>
        /// SQLite keeps the transaction on the connection, so this is only carried.
        /// </summary>
        public OleDbTransaction Transaction { get; set; }
        public OleDbParameterCollection Parameters
        {
            get { return moParameters; }
        }
        #endregion

        #region Methods
        public OleDbDataReader ExecuteReader()
        {
            try
            {
                using (SqliteCommand oCommand = SqliteCommandGet())
                using (SqliteDataReader oReader = oCommand.ExecuteReader())
                {
                    return new OleDbDataReader(oReader);
                }
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        public int ExecuteNonQuery()
        {
            try
            {
                using (SqliteCommand oCommand = SqliteCommandGet())
                {
                    return oCommand.ExecuteNonQuery();
                }
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        /// <summary>
        /// The first column of the first row, or null with no row.
        /// </summary>
        public object ExecuteScalar()
        {
            OleDbDataReader oReader = ExecuteReader();
            object oValue = oReader.Read() ? oReader[0] : null;
            oReader.Close();
            return oValue;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Makes the SQLite command: the SQL rewritten and each placeholder bound, in order, to the
        /// next parameter of the list.
        /// </summary>
        private SqliteCommand SqliteCommandGet()
        {
            int iPlaceholders;
            SqliteCommand oCommand;

            if (Connection == null)
                throw new InvalidOperationException("The command has no connection.");
            oCommand = Connection.SqliteGet().CreateCommand();
            oCommand.CommandText = SqlTranslate(CommandText, out iPlaceholders);
            if (iPlaceholders > moParameters.Count)
            {
                oCommand.Dispose();
                throw new OleDbException("No value given for one or more required parameters.", null);
            }
            for (int i = 0; i < iPlaceholders; i++)
            {
                oCommand.Parameters.Add(new SqliteParameter("@p" + i, ValueBind(moParameters[i])));
            }
            return oCommand;
        }

        /// <summary>
        /// Rewrites Jet SQL into SQLite's, outside text literals: {guid} literals become text,
        /// True/False become -1/0, UCASE becomes UPPER, DISTINCTROW becomes DISTINCT, @@IDENTITY
        /// becomes the last row inserted, each @NAME becomes the next numbered placeholder, and a
        /// + beside a text literal joins text (compared without regard to case, as in Jet).
        /// </summary>
        private static string SqlTranslate(string sSql, out int iPlaceholders)
        {
            StringBuilder sbSql = new StringBuilder();
            string[] arrParts = moTextLiteral.Split(moGuidLiteral.Replace(sSql ?? string.Empty, "'$1'"));
            int iCount = 0;

            for (int i = 0; i < arrParts.Length; i++)
            {
                string sPart = arrParts[i];
                if (i % 2 == 1)
                {
                    sbSql.Append(sPart);
                    if (arrParts[i - 1].TrimEnd().EndsWith("+") || (i + 1 < arrParts.Length && arrParts[i + 1].TrimStart().StartsWith("+")))
                        sbSql.Append(" COLLATE NOCASE");
                    continue;
                }
                if (i > 0) sPart = Regex.Replace(sPart, @"^\s*\+", " ||");
                if (i + 1 < arrParts.Length) sPart = Regex.Replace(sPart, @"\+\s*$", "|| ");
                sPart = Regex.Replace(sPart, @"\bTrue\b", "-1", RegexOptions.IgnoreCase);
                sPart = Regex.Replace(sPart, @"\bFalse\b", "0", RegexOptions.IgnoreCase);
                sPart = Regex.Replace(sPart, @"\bUCASE\s*\(", "UPPER(", RegexOptions.IgnoreCase);
                sPart = Regex.Replace(sPart, @"\bDISTINCTROW\b", "DISTINCT", RegexOptions.IgnoreCase);
                sPart = Regex.Replace(sPart, @"@@IDENTITY\b", "last_insert_rowid()", RegexOptions.IgnoreCase);
                sPart = moPlaceholder.Replace(sPart, m => "@p" + (iCount++));
                sbSql.Append(sPart);
            }
            iPlaceholders = iCount;
            return sbSql.ToString();
        }

        /// <summary>
        /// The value as the file keeps it: GUIDs as text, Yes/No as -1/0, dates as sortable text,
        /// text cut to the parameter's size; a null value as Null.
        /// </summary>
        private static object ValueBind(OleDbParameter oParm)
        {
            object oValue = oParm.Value;

            if (oValue == null) return DBNull.Value;
            if (oValue is Guid) return oValue.ToString();
            if (oValue is bool) return (bool)oValue ? -1 : 0;
            if (oValue is DateTime) return ((DateTime)oValue).ToString(JetDateFormat, CultureInfo.InvariantCulture);
            if (oValue is Enum) return Convert.ToInt32(oValue);
            if (oValue is string && oParm.Size > 0 && ((string)oValue).Length > oParm.Size)
                return ((string)oValue).Substring(0, oParm.Size);
            return oValue;
        }
        #endregion
    }
}
