/*
 * Exposes the highlight, color, layer and blank state of a displayable object by asking the UF
 * session for its display properties.
 */
using NXOpen.UF;

namespace TalvaZa.Proxies
{
    public class ProxyDisplayableObject : ProxyNXObject
    {
        private readonly NXOpen.DisplayableObject _displayableObject;

        public ProxyDisplayableObject(NXOpen.DisplayableObject displayableObject) : base(displayableObject) => _displayableObject = displayableObject;

        /// <summary>
        /// Each read makes a fresh UF query, so values always reflect the object's current state
        /// and nothing is cached.
        /// </summary>
        private UFObj.DispProps DispProps
        {
            get
            {
                Globals.TheUFSession.Obj.AskDisplayProperties(_displayableObject.Tag, out var properties);
                return properties;
            }
        }

        public bool IsHighlighted => DispProps.highlight_status;
        public int Color => DispProps.color;
        public int Layer => DispProps.layer;

        public bool IsBlanked
        {
            get
            {
                // Blank status 0 maps to false and 1 to true; any other code is raised as an
                // NXException, built from a second, separate query of the properties.
                switch (DispProps.blank_status)
                {
                    case 0: return false;
                    case 1: return true;
                    default: throw NXOpen.NXException.Create(DispProps.blank_status);
                }
            }
        }
    }
}
