using System.Windows.Forms;

namespace TalvaZa.UFuncs
{
    //! <summary>
    /// WelvanixAttributes Class holding an attribute name and value pair.
    /// </summary>

    class WelvanixAttributes
    {
        //! <summary>Field storing AttrName property</summary>
        private string _attrName;

        //! <summary>Field storing AttrValue property</summary>
        private string _attrValue;

        //! <summary> Default constructor for WelvanixAttributes.</summary>
        public WelvanixAttributes() { }

        //! <summary>Property for putting and accessing AttrName values</summary>
        public string AttrName
        {
            get { return _attrName; }
            // A null name is stored as "NO NAME", so the getter never returns null once set.
            set { _attrName = value ?? "NO NAME"; }
        }

        //! <summary>Property for putting and accessing AttrValue values</summary>
        public string AttrValue
        {
            get { return _attrValue; }
            // A null value is stored as "NO VALUE".
            set { _attrValue = value ?? "NO VALUE"; }
        }

        //! <summary>
        /// Explicit constructor taking the attribute name and the attribute value.
        /// </summary>
        /// <param name="attributeName">The attribute name.</param>
        /// <param name="attributeValue">The attribute value.</param>
        public WelvanixAttributes(string attributeName, string attributeValue)
        {
            AttrName = attributeName;              
            AttrValue = attributeValue;           
        }

        //! <summary> Returns only the value of the attribute.</summary>
        public override string ToString()
        {
            // Returns the value only, so a list shows values without names.
            return _attrValue;
        }
    }
}
