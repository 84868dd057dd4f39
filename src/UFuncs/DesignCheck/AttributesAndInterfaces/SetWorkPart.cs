using System;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An attribute used to set the work part when a part is attempted to be checked.
    /// Without this attribute, the display part is set to the one being checked.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class SetWorkPart : Attribute
    {

    }
}
