/*
 * Lets the user pick named planar faces through an NX class-selection dialog and returns them as
 * NXOpen faces, next to a UFunc entry class that hosts MainForm. SelectFaces passes InitialProcess
 * as the dialog's setup callback, which sets the selection mask and registers FilterProcess to
 * accept or reject each candidate face.
 */
using System;
using System.Linq;

#region Imported Modules

using NXOpen;
using System.Windows.Forms;
using NXOpen.UF;
using Snap.NX;
using TalvaZa.Extensions;
using Snap;
using TalvaZa.Attributes;

#endregion

namespace TalvaZa.UFuncs.AddPierceComponents
{
    [UFunc("AddPierceComponents")]
    [RevisionLog("AddPierceComponents")]
    [RevisionEntry("10", "2021", "02", "15")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFuncWithForm<PiercedData.MainForm>
    {
        /// <summary>
        /// One shared instance, created when the type is first used, is marked with the Singleton
        /// attribute.
        /// </summary>
        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        public Program() : base() { }
    }

    public static class Selection
    {
        public static NXOpen.Face[] SelectFaces()
        {
            var dialogInit = new UFUi.SelInitFnT(InitialProcess);
            IntPtr userData = IntPtr.Zero;
            Tag[] selectedTags = null;
            int resp, count;

            try
            {
                // Access is locked while the dialog runs, and the finally block releases it even
                // if the dialog throws, so NX is not left locked.
                Globals.TheUFSession.Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
                Globals.TheUFSession.Ui.SelectWithClassDialog("Select Faces", "Select Faces", 3, dialogInit, userData, out resp, out count, out selectedTags);
            }
            catch (Exception ex) { ex._PrintException(); }
            finally { Globals.TheUFSession.Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM); }

            // If the dialog throws or nothing is picked, selectedTags stays null or empty, and an
            // empty array is returned instead of null; the response code in resp is not checked.
            return selectedTags is null || selectedTags.Length == 0 ? new NXOpen.Face[0] : selectedTags.Select(tag => Snap.NX.Face.Wrap(tag).NXOpenFace).ToArray();
        }

        private static int InitialProcess(IntPtr select, IntPtr userData)
        {
            UFUi.Mask mask = new UFUi.Mask {
                object_type = 71,
                object_subtype = UFConstants.UF_all_subtype,
                solid_type = 0
            };
            // Clears all other types from the mask and enables only this one entry, so
            // FilterProcess sees only objects of that type.
            Globals.TheUFSession.Ui.SetSelMask(select, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, 1, new UFUi.Mask[] { mask });
            Globals.TheUFSession.Ui.SetSelProcs(select, FilterProcess, null, userData);
            return UFConstants.UF_UI_SEL_SUCCESS;
        }

        private static int FilterProcess(NXOpen.Tag _object, int[] type, IntPtr userData, IntPtr select)
        {
            Snap.NX.Face face = Snap.NX.Face.Wrap(_object);
            // The checks run in order and the first failure rejects the face: name prefix,
            // occurrence, planar subtype, then normal direction.
            if (!face.Name.StartsWith("PIERCED_")) return UFConstants.UF_UI_SEL_REJECT;
            if (!face.IsOccurrence) return UFConstants.UF_UI_SEL_REJECT;
            if (face.ObjectSubType != ObjectTypes.SubType.FacePlane) return UFConstants.UF_UI_SEL_REJECT;
            // A planar face whose normal is within 0.01 of -Z is rejected, so faces pointing
            // straight down cannot be picked.
            if (face.NXOpenFace._NormalVector()._IsEqualTo(-Snap.Vector.AxisZ, 0.01)) return UFConstants.UF_UI_SEL_REJECT;
            return UFConstants.UF_UI_SEL_ACCEPT;
        }
    }
}
