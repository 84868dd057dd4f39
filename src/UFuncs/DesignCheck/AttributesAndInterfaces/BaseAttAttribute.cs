/*
 * Supplies shared lookups for attribute checks that read a part's user attributes.
 * AskTitleAttributes keeps the attributes whose title is in a given list.
 * AskTitlesValuesAttributes builds on it by also testing each attribute's string value against a
 * second list. Derived checks pass lists read from configuration and only test whether anything
 * came back. Both methods are lazy iterators, so nothing runs until the result is enumerated,
 * including the argument checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An abstract class offering basic implementations for derived attribute objects.
    /// </summary>
    public abstract class BaseAttAttribute : BaseAttribute
    {
        protected BaseAttAttribute(CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
        }

        public static IEnumerable<NXObject.AttributeInformation> AskTitleAttributes(Part part,
            IEnumerable<string> titles)
        {
            if (part == null) throw new ArgumentNullException(nameof(part));
            if (titles == null) throw new ArgumentNullException(nameof(titles));

            // The titles are copied once so that the lambda below does not re-enumerate the
            // caller's sequence for every attribute.
            var titlesArray = titles.ToArray();
            var attributes = part.GetUserAttributes();
            foreach (var attribute in attributes)
            {
                // Titles are compared ignoring case under the current culture, and an empty titles
                // list yields nothing.
                if (!titlesArray.Any(possibleTitle => String.Equals(attribute.Title, possibleTitle,
                    StringComparison.CurrentCultureIgnoreCase)))
                    continue;

                yield return attribute;
            }
        }

        public static IEnumerable<NXObject.AttributeInformation> AskTitlesValuesAttributes(Part part,
            IEnumerable<string> titles, IEnumerable<string> values, AttributeCheckType valueAttributeCheckType)
        {
            if (part == null) throw new ArgumentNullException(nameof(part));
            if (titles == null) throw new ArgumentNullException(nameof(titles));
            if (values == null) throw new ArgumentNullException(nameof(values));

            var valuesArray = values.ToArray();
            // An attribute is yielded once per matching value, so with values "steel" and "st" in
            // Contain mode an attribute holding "Stainless Steel" comes back twice.
            foreach (var att in AskTitleAttributes(part, titles))
            {
                foreach (var title in valuesArray)
                {
                    switch (valueAttributeCheckType)
                    {
                        case AttributeCheckType.Match:
                            if (!String.Equals(att.StringValue, title, StringComparison.CurrentCultureIgnoreCase))
                                continue;
                            break;
                        case AttributeCheckType.Contain:
                            if (!att.StringValue.ToLower().Contains(title.ToLower()))
                                continue;
                            break;
                        default:
                            // This is reached only while a value is being tested, so with an empty
                            // values list an unknown mode is never reported.
                            throw new ArgumentOutOfRangeException(nameof(valueAttributeCheckType), valueAttributeCheckType,
                                null);
                    }

                    yield return att;
                }
            }
        }
    }
}
