// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): the parameters of a command.
using System;
using System.Collections.Generic;

namespace System.Data.OleDb
{
    /// <summary>
    /// The parameters of a command, in the order they bind to the SQL's placeholders.
    /// </summary>
    public class OleDbParameterCollection
    {
        #region Fields
        private List<OleDbParameter> moList = new List<OleDbParameter>();
        #endregion

        #region Methods
        public OleDbParameter Add(OleDbParameter oParm)
        {
            moList.Add(oParm);
            return oParm;
        }

        public void Clear()
        {
            moList.Clear();
        }

        internal int Count
        {
            get { return moList.Count; }
        }

        internal OleDbParameter this[int iIndex]
        {
            get { return moList[iIndex]; }
        }
        #endregion
    }
}
