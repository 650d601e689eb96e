// Stand-in for Jet Replication Objects (JRO, the COM library behind Interop.JRO), which cannot be had here.
// Only the member GalneTix calls. There is no COM under Mono: Type.GetTypeFromProgID throws, so nothing
// makes a JetEngine and UIUtils.CompactJetDatabase reports false.
namespace JRO
{
    /// <summary>
    /// The Jet engine as COM interop exposes it: an interface the COM object implements.
    /// </summary>
    public interface JetEngine
    {
        /// <summary>
        /// Copies the database named by one connection string, compacted, to the one named by the other.
        /// </summary>
        void CompactDatabase(string SourceConnection, string Destconnection);
    }
}
