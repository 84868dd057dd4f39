/*
 * Wraps an NX SmartObject and exposes it with its update option, alongside display, tag, blanking
 * and highlight contracts.
 */
using NXOpen;
using System.Collections.Generic;

namespace TalvaZa.Interfaces
{
    public interface ISmartObject : IDisplayableObject, INXObject, ITaggedObject, IEnumerable<INXObject>,
        System.Collections.IEnumerable, IBlankable, IHighlightable
    {
        SmartObject _SmartObject { get; }

        SmartObject.UpdateOption Update { get; }
    }
}
