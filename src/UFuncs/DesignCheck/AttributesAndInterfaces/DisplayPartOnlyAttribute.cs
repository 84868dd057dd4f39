using System;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An attribute used to set the check only the displayed part rather than all children.  Used when there is something to automate
    /// across all focus parts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface)]
    public class DisplayPartOnlyAttribute : System.Attribute
    {

    }
}
