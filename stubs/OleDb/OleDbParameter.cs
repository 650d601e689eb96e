// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): a parameter of a command.
using System;

namespace System.Data.OleDb
{
    /// <summary>
    /// A parameter value. OLE DB binds by position, so the name is only a label.
    /// </summary>
    public class OleDbParameter
    {
        #region Constructor
        public OleDbParameter()
        {
            Direction = ParameterDirection.Input;
        }

        public OleDbParameter(string sName, OleDbType eType) : this()
        {
            ParameterName = sName;
            OleDbType = eType;
        }

        public OleDbParameter(string sName, OleDbType eType, int iSize) : this(sName, eType)
        {
            Size = iSize;
        }

        public OleDbParameter(string sName, object oValue) : this()
        {
            ParameterName = sName;
            Value = oValue;
        }

        public OleDbParameter(string sName, OleDbType eType, int iSize, ParameterDirection eDirection, bool flgIsNullable,
            byte iPrecision, byte iScale, string sSourceColumn, DataRowVersion eSourceVersion, object oValue)
            : this(sName, eType, iSize)
        {
            Direction = eDirection;
            Value = oValue;
        }
        #endregion

        #region Properties
        public string ParameterName { get; set; }
        public OleDbType OleDbType { get; set; }
        /// <summary>
        /// For text, the most characters sent; longer text is cut to this length.
        /// </summary>
        internal int Size { get; set; }
        public ParameterDirection Direction { get; set; }
        public object Value { get; set; }
        #endregion
    }
}
