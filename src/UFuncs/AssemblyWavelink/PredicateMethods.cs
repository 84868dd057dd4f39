/*
 * Treats a component as a layout when its child part name contains lowercase "layout", matched
 * case-sensitively.
 */
using System;
using NXOpenUI;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public static class PredicateMethods
    {
        public static bool IsLayout(Snap.NX.Component snapComponent) => IsLayout(snapComponent.NXOpenComponent);

        public static bool IsLayout(NXOpen.Assemblies.Component nxComponent) =>
            Methods.AskPartNameOfChild(nxComponent).Contains("layout");
    }
}
