/*
 * Creates NX coordinate systems for components, parts and blocks through the UF Csys functions. It
 * uses them to map positions, vectors and orientations between a component's csys and an identity
 * csys. Each creator builds an NX matrix from an orientation and asks the UF session for a
 * temporary or permanent csys at an origin. It then resolves the returned tag to a
 * CartesianCoordinateSystem. The mapping methods call the creators with the default temporary
 * flag, so every mapping call creates new temporary csys objects.
 */
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using NXOpen.Features;
using Snap;

namespace TalvaZa.Extensions
{
    public static class Extensions_Csys
    {
        public static CartesianCoordinateSystem _CreateCsys(this Component component, bool makeTemporary = true)
        {
            // The component's orientation and origin are read separately, and the matrix is
            // created in the component's owning part.
            var matrix = component._OwningPart().NXMatrices.Create(component._Orientation());
            Tag csysTag;
            // makeTemporary chooses CreateTempCsys over CreateCsys; both return the new csys only
            // as a tag.
            if (makeTemporary)
                UFSession.GetUFSession().Csys.CreateTempCsys(component._Origin().Array, matrix.Tag, out csysTag);
            else
                UFSession.GetUFSession().Csys.CreateCsys(component._Origin().Array, matrix.Tag, out csysTag);
            // The tag is resolved back to an NXOpen object and cast, which throws
            // InvalidCastException if that object is not a CartesianCoordinateSystem.
            return (CartesianCoordinateSystem)NXObjectManager.Get(csysTag);
        }
        
        /// <summary>
        /// Gives a csys at the origin with identity orientation, so its axes coincide with the
        /// absolute axes.
        /// </summary>
        public static CartesianCoordinateSystem _CreateCsys(this Part part, bool makeTemporary = true) => 
            part._CreateCsys(Position.Origin, Orientation.Identity, makeTemporary);
        
        public static CartesianCoordinateSystem _CreateCsys(this Part part, Position origin, Orientation orientation, bool makeTemporary = true)
        {
            var matrix = part._OwningPart().NXMatrices.Create(orientation);
            Tag csysTag;
            if (makeTemporary)
                UFSession.GetUFSession().Csys.CreateTempCsys(origin.Array, matrix.Tag, out csysTag);
            else
                UFSession.GetUFSession().Csys.CreateCsys(origin.Array, matrix.Tag, out csysTag);
            return (CartesianCoordinateSystem)NXObjectManager.Get(csysTag);
        }
        
        /// <summary>
        /// Keeps the default makeTemporary of true, so it differs from _CreateCsys(Block) only in
        /// creating a temporary csys instead of a permanent one.
        /// </summary>
        public static CoordinateSystem _CreateTempCsys(this Block block) => 
            block._OwningPart()._CreateCsys(block._Origin(), block._Orientation());
        
        public static CoordinateSystem _CreateCsys(this Block block) => 
            block._OwningPart()._CreateCsys(block._Origin(), block._Orientation(), false);
        
        public static Position _MapFromAbs(this Component component, Position position)
        {
            var part = component._OwningPart();
            // The part csys is at the origin with identity axes. MapCsysToCsys receives the
            // component csys as source and this csys as target, so each call creates two temporary
            // csys objects.
            var partCsys = part._CreateCsys();
            var compCsys = component._CreateCsys();
            return Snap.NX.CoordinateSystem.MapCsysToCsys(position, compCsys, partCsys);
        }
        
        public static Vector _MapFromAbs(this Component component, Vector vector)
        {
            var part = component._OwningPart();
            var partCsys = part._CreateCsys();
            var compCsys = component._CreateCsys();
            return Snap.NX.CoordinateSystem.MapCsysToCsys(vector, compCsys, partCsys);
        }
        
        /// <summary>
        /// Each axis is mapped as a separate vector, so one orientation call creates six temporary
        /// csys objects.
        /// </summary>
        public static Orientation _MapFromAbs(this Component component, Orientation orientation) =>
            new Orientation(component._MapFromAbs(orientation.AxisX), 
                          component._MapFromAbs(orientation.AxisY), 
                          component._MapFromAbs(orientation.AxisZ));
    }
}
