/*
 * Abstract base requiring each protocol to supply a read-only name string.
 */
namespace TORTARIX.Helpers
{
    public abstract class Protocol
    {
        public abstract string ProtocolName
        {
            get;
        }
    }
}
