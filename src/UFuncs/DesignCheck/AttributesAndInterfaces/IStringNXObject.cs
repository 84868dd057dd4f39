/*
 * Turns an NX object into a string; T is contravariant.
 */
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public interface IStringNXObject<in T> : IBaseValidator where T : NXObject
    {
        string AskString(T nxobject);
    }
}
