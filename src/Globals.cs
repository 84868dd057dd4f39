using System;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using Session = NXOpen.Session;

namespace TalvaZa
{
    /// <summary>
    /// Shortcuts to the host's session, its parts and its UI, shared by every ufunc.
    /// </summary>
    public static class Globals
    {
        public static Session TheSession => Session.GetSession();

        public static UFSession TheUFSession => UFSession.GetUFSession();

        public static UI TheUISession => UI.GetUI();

        /// <summary>
        /// Setting the display part also makes it the work part, as the host does.
        /// </summary>
        public static Part _DisplayPart
        {
            get => TheSession.Parts.Display;
            set => TheSession.Parts.SetDisplay(value, false, false, out PartLoadStatus _);
        }

        public static Part _WorkPart
        {
            get => TheSession.Parts.Work;
            set => TheSession.Parts.SetWork(value);
        }

        /// <summary>
        /// Null when the work part is not a component of the display part.
        /// </summary>
        public static Component _WorkComponent
        {
            get => TheSession.Parts.WorkComponent;
            set => TheSession.Parts.SetWorkComponent(value, out PartLoadStatus _);
        }

        /// <summary>
        /// A null component makes the display part the work part.
        /// </summary>
        public static Component _WorkComponentOrNull
        {
            set => _WorkComponent = value;
        }

        public static Snap.NX.Part DisplayPart
        {
            get => Snap.Globals.DisplayPart;
            set => Snap.Globals.DisplayPart = value;
        }

        public static Snap.NX.Part WorkPart
        {
            get => Snap.Globals.WorkPart;
            set => Snap.Globals.WorkPart = value;
        }

        public static Snap.Orientation WcsOrientation => Snap.Globals.WcsOrientation;

        public static int WorkLayer => _DisplayPart.Layers.WorkLayer;

        /// <summary>
        /// True when a part of that full path or leaf name is loaded.
        /// </summary>
        public static bool IsStringLoaded(string partName) => TheUFSession.Part.IsLoaded(partName) != 0;

        /// <summary>
        /// The loaded part of that full path or leaf name, else the part opened from that file.
        /// </summary>
        public static Part FindOrLoadPart(string partName)
        {
            if (IsStringLoaded(partName))
                return (Part)TheSession.Parts.FindObject(partName);
            return TheSession.Parts.Open(partName, out PartLoadStatus _);
        }

        /// <summary>
        /// Rounds up to the next eighth, unless the value is within the tolerance of an eighth.
        /// </summary>
        public static double RoundToEigth(double value, double tolerance) => Math.Ceiling((value - tolerance) * 8) / 8;

        public static void Prompt(string prompt) => TheUFSession.Ui.SetPrompt(prompt);

        public static void WriteLine(string line) => Snap.InfoWindow.WriteLine(line);

        public static void Update() => TheUFSession.Modl.Update();

        public static void SwitchToModeling() => TheSession.ApplicationSwitchImmediate("UG_APP_MODELING");

        public static void LockUgAccess() => TheUISession.LockAccess();

        public static void UnlockUgAccess() => TheUISession.UnlockAccess();

        public static void UnSuppressDisplay()
        {
            TheUFSession.Disp.SetDisplay(1);
            _DisplayPart.Views.Regenerate();
        }

        public static void Delete(Curve[] curves)
        {
            foreach (Curve curve in curves)
                TheUFSession.Obj.DeleteObject(curve.Tag);
        }

        /// <summary>
        /// Raised by <see cref="Unload"/> when the host unloads the library, so open forms can close.
        /// </summary>
        public static event EventHandler UnloadLibrary;

        public static void Unload() => UnloadLibrary?.Invoke(null, EventArgs.Empty);
    }
}
