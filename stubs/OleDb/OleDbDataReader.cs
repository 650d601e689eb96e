// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): the rows a query returns,
// typed as Jet returns them.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// The rows of a query, read in full when the query runs, so the statement is done before the
    /// caller reads (a reader left open holds nothing on the file). Values come typed by the
    /// column's declared type: GUID as Guid, YESNO as Boolean, DATETIME as DateTime, CURRENCY as
    /// Decimal, OLEOBJECT as byte[], SHORT as Int16, and other whole numbers (LONG, counts) as
    /// Int32.
    /// </summary>
    public class OleDbDataReader
    {
        #region Fields
        private string[] marrNames;
        private List<object[]> moRows = new List<object[]>();
        private int miRow = -1;
        #endregion

        #region Constructor
        internal OleDbDataReader(SqliteDataReader oReader)
        {
            marrNames = new string[oReader.FieldCount];
            for (int i = 0; i < marrNames.Length; i++)
            {
                // SQLite numbers a name met twice in a joined source ("PersonID:1"); Jet gives the
                // plain column name.
                marrNames[i] = Regex.Replace(oReader.GetName(i), @":\d+$", string.Empty);
            }
            while (oReader.Read())
            {
                object[] arrRow = new object[marrNames.Length];
                for (int i = 0; i < arrRow.Length; i++)
                {
                    arrRow[i] = oReader.GetValue(i);
                    if (arrRow[i] is long)
                    {
                        if (string.Equals(oReader.GetDataTypeName(i), "SHORT", StringComparison.OrdinalIgnoreCase))
                            arrRow[i] = Convert.ToInt16(arrRow[i]);
                        else
                            arrRow[i] = Convert.ToInt32(arrRow[i]);
                    }
                }
                moRows.Add(arrRow);
            }
        }
        #endregion

        #region Properties
        public object this[int iIndex]
        {
            get { return moRows[miRow][iIndex]; }
        }

        /// <summary>
        /// The value of the first column of that name, whatever its case.
        /// </summary>
        public object this[string sName]
        {
            get
            {
                for (int i = 0; i < marrNames.Length; i++)
                {
                    if (string.Equals(marrNames[i], sName, StringComparison.OrdinalIgnoreCase))
                        return this[i];
                }
                throw new IndexOutOfRangeException(sName);
            }
        }
        #endregion

        #region Methods
        public bool Read()
        {
            return ++miRow < moRows.Count;
        }

        public void Close()
        {
        }

        /// <summary>
        /// Copies bytes of an OLE object; with no buffer, gives the object's length.
        /// </summary>
        public long GetBytes(int iIndex, long lFieldOffset, byte[] arrBuffer, int iBufferOffset, int iLength)
        {
            byte[] arrValue = (byte[])this[iIndex];
            if (arrBuffer == null)
                return arrValue.Length;
            int iCopy = (int)Math.Min(iLength, arrValue.Length - lFieldOffset);
            Array.Copy(arrValue, lFieldOffset, arrBuffer, iBufferOffset, iCopy);
            return iCopy;
        }
        #endregion
    }
}
