/*
 * Holds one name and value pair, and puts placeholder text in place of either one when it is set
 * to null.
 */
using NXOpen;

namespace TalvaZa.UFuncs.udoComponentBuilder
{
    class WelvanixAttributes
    {
        private string _attrName;
        private string _attrValue;

        public string AttrName
        {
            get { return _attrName; }
            set { _attrName = value ?? "NO NAME"; }
        }
        public string AttrValue
        {
            get { return _attrValue; }
            set { _attrValue = value ?? "NO VALUE"; }
        }

        /// <summary>
        /// This constructor skips the setters, so both fields stay null until they are assigned.
        /// </summary>
        public WelvanixAttributes(){}
        public WelvanixAttributes(string attributeName, string attributeValue)
        {
            this.AttrName = attributeName;
            this.AttrValue = attributeValue;
        }

        /// <summary>
        /// Only the value is returned, not the name.
        /// </summary>
        public override string ToString()
        {
            return _attrValue;
        }
    }
}
