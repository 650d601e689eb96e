// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): the error a database call
// raises.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// Raised for every database error: a file that will not open, SQL that fails, a missing
    /// parameter value.
    /// </summary>
    public class OleDbException : Exception
    {
        public OleDbException(string sMessage, Exception oInner)
            : base(sMessage, oInner)
        {
        }
    }
}
