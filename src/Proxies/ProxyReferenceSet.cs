/*
 * Wraps a reference set, adding nothing beyond the base object proxy.
 */
using NXOpen;

namespace TalvaZa.Proxies
{
    public class ProxyReferenceSet : ProxyNXObject
    {
        public ProxyReferenceSet(ReferenceSet referenceSet) : base(referenceSet)
        {
        }
    }
}
