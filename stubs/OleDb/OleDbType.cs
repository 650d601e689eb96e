// Stands in for the Jet OLE DB provider (Microsoft.Jet.OLEDB.4.0): the parameter types the
// callers name.
namespace System.Data.OleDb
{
    /// <summary>
    /// Parameter types. The value bound is decided by the value itself.
    /// </summary>
    public enum OleDbType
    {
        Binary,
        Date,
        Double,
        Guid,
        Integer,
        VarChar
    }
}
