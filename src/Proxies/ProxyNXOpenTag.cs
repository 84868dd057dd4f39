/*
 * Turns an NXOpen tag into a readable status string, using the UF object status query.
 */
using NXOpen;

namespace TalvaZa.Proxies
{
    public class ProxyNXOpenTag
    {
        private readonly Tag _tag;

        public ProxyNXOpenTag(Tag tag) => _tag = tag;

        public string Status
        {
            get
            {
                // Checked first so that a null tag is never passed to AskStatus.
                if (_tag == Tag.Null) return "Null Tag";

                var status = Globals.TheUFSession.Obj.AskStatus(_tag);
                // Codes 0 to 3 map to text, for example 3 gives "Alive"; any other code is thrown
                // as an NXException.
                switch (status)
                {
                    case 0: return "Deleted";
                    case 1: return "Temporary";
                    case 2: return "Condemned";
                    case 3: return "Alive";
                    default: throw NXException.Create(status);
                }
            }
        }
    }
}
