/*
 * Thin wrappers over the UF assembly API that look up a component's child part name and check
 * whether an object is in a named reference set.
 */
using System;
using NXOpen;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public static class Methods
    {
        public static string AskPartNameOfChild(NXOpen.Assemblies.Component component)
        {
            string partName;
            // Maps the occurrence to its instance first, because the part name is asked of the
            // instance.
            Globals.TheUFSession.Assem.AskPartNameOfChild(Globals.TheUFSession.Assem.AskInstOfPartOcc(component.Tag), out partName);
            return partName;
        }

        public static bool IsInReferenceSet(String refsetName, TaggedObject taggedObject)
        {
            int refSetCount;
            Tag[] refSetArray;
            Globals.TheUFSession.Assem.AskRefSets(taggedObject.Tag, out refSetCount, out refSetArray);
            foreach (var refSetTag in refSetArray)
            {
                string refSetName;
                Globals.TheUFSession.Obj.AskName(refSetTag, out refSetName);
                // Names compare exactly and case-sensitively; an object in no reference set gives
                // false.
                if (refSetName == refsetName) return true;
            }
            return false;
        }
    }
}
