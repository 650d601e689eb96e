// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): a transaction on a conference
// file, held by SQLite.
using System;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A transaction begun on an OleDbConnection. SQLite keeps it on the connection, so every
    /// command on that connection takes part until Commit or Rollback.
    /// </summary>
    public class OleDbTransaction
    {
        #region Fields
        private SqliteTransaction moSqlite;
        #endregion

        #region Constructor
        internal OleDbTransaction(SqliteTransaction oSqlite)
        {
            moSqlite = oSqlite;
        }
        #endregion

        #region Methods
        public void Commit()
        {
            try
            {
                moSqlite.Commit();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }

        public void Rollback()
        {
            try
            {
                moSqlite.Rollback();
            }
            catch (SqliteException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }
        #endregion
    }
}
