// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): the connection to a conference
// file. The file is a SQLite file, reached through Mono.Data.Sqlite.
using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to one conference file, named by a Jet connection string
    /// ("Data Source=...;Provider=Microsoft.Jet.OLEDB.4.0;", in either order).
    /// </summary>
    public class OleDbConnection
    {
        #region Fields
        private SqliteConnection moSqlite;
        #endregion

        #region Constructor
        static OleDbConnection()
        {
            // Jet's CStr is a SQL function in SQLite for every connection opened from here on.
            SqliteFunction.RegisterFunction(typeof(JetCStrFunction));
        }
        #endregion

        #region Properties
        public string ConnectionString { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Opens the file named by Data Source. As with Jet, a missing file fails to open (it is
        /// never made), and so does a file that is not a database.
        /// </summary>
        public void Open()
        {
            string sFile = null;

            foreach (string sPair in (ConnectionString ?? string.Empty).Split(';'))
            {
                string[] arrPair = sPair.Split(new char[] { '=' }, 2);
                if (arrPair.Length == 2 && arrPair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    sFile = arrPair[1].Trim();
            }
            if (string.IsNullOrEmpty(sFile) || !File.Exists(sFile))
                throw new OleDbException("Could not find file '" + sFile + "'.", null);

            try
            {
                moSqlite = new SqliteConnection("Data Source=" + sFile);
                moSqlite.Open();
                using (SqliteCommand oCheck = moSqlite.CreateCommand())
                {
                    oCheck.CommandText = "SELECT count(*) FROM sqlite_master";
                    oCheck.ExecuteScalar();
                }
            }
            catch (SqliteException e)
            {
                Close();
                throw new OleDbException("Unrecognized database format '" + sFile + "'.", e);
            }
        }

        public void Close()
        {
            if (moSqlite != null)
            {
                moSqlite.Dispose();
                moSqlite = null;
            }
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(SqliteGet().BeginTransaction());
        }

        /// <summary>
        /// The open SQLite connection the commands run on.
        /// </summary>
        internal SqliteConnection SqliteGet()
        {
            if (moSqlite == null)
                throw new InvalidOperationException("The connection is not open.");
            return moSqlite;
        }
        #endregion
    }
}
