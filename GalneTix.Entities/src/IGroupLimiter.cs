/*
 * Contract for types exposing two settable strings, sFrom and sTo.
 */
namespace GalneTix.Entities
{
    public interface IGroupLimiter
    {
        string sFrom { get; set; }
        string sTo { get; set; }

    }
}
