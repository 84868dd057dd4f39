using TalvaZa.Extensions;
using NXOpen;
using NXOpen.UF;
using Snap.UI;
using System;
using System.Linq;
using Component = NXOpen.Assemblies.Component;
using Dialog = Snap.UI.Selection.Dialog;
using Result = Snap.UI.Selection.Result;
using ObjectTypes = Snap.NX.ObjectTypes;
using Feat = NXOpen.Features;

namespace TalvaZa.Ui
{
    public static partial class Selection
    {
        public static TSource SelectSingleObject<TSource>(string message, string title, NXOpen.Selection.SelectionScope scope) where TSource : TaggedObject
        {
            return default;
        }

        /// <summary>
        /// Init callback for the UF selection dialog. It registers FilterProcess and
        /// CallbackProcess on the selection handle and returns 1 when that works, or 0 when it
        /// throws.
        /// </summary>
        static int InitialProcess(IntPtr select_, IntPtr user_data)
        {
            try
            {
                // user_data is passed on unchanged, so the filter and the callback receive the
                // same pointer the dialog gave this callback.
                Globals.TheUFSession.Ui.SetSelProcs(select_, new UFUi.SelFilterFnT(FilterProcess), new UFUi.SelCbFnT(CallbackProcess), user_data);
            }
            catch (Exception selectException)
            {
                // The exception is printed and turned into the 0 status instead of being rethrown,
                // so the dialog only ever sees 0 or 1 from here.
                selectException._PrintException("Exception occurred during the initialization process of the selection.");
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Filter for the selection started with InitialProcess: every object the mask lets through is accepted.
        /// </summary>
        static int FilterProcess(Tag _object, int[] type, IntPtr user_data, IntPtr select_) => (int)SelFilterResponse.Accept;

        /// <summary>
        /// Selection callback for InitialProcess: the dialog goes on after each pick.
        /// </summary>
        static int CallbackProcess(int num_selected, Tag[] selected_objects, int num_deselected, Tag[] deselected_objects, IntPtr user_data, IntPtr select_) => (int)SelCbResponse.Continue;

        /// <summary>
        /// Returns the raw Snap result instead of a face. The caller must check Response and
        /// Objects itself, because Cancel and Back are not mapped to null here as they are in
        /// SelectFace.
        /// </summary>
        public static Result SelectSingleFaceWithResult()
        {
            Dialog selectDialog = Snap.UI.Selection.SelectObject("Select Face");
            selectDialog.AllowMultiple = false;
            selectDialog.Title = "Select Face";
            selectDialog.IncludeFeatures = false;
            selectDialog.Scope = Dialog.SelectionScope.AnyInAssembly;
            selectDialog.KeepHighlighted = false;
            selectDialog.SetFilter(ObjectTypes.Type.Face);
            return selectDialog.Show();
        }

        /// <summary>
        /// Selects a taggedObject in the Unigraphics canvas. This will create a Snap Selection Dialog Object.
        /// </summary>
        /// <param name="title">I am the selection dialog title</param>
        /// <param name="cue">I am the selection dialog cue</param>
        /// <param name="scope">The scope of the selection</param>
        /// <param name="includeFeatures">Will you include features?</param>
        /// <param name="keepHighlighted">Will you keep the selected object highlighted?</param>
        /// <param name="typeCombos">What types can you select?</param>
        /// <returns></returns>
        public static TaggedObject SelectTaggedObject(string title, string cue, Dialog.SelectionScope scope, bool includeFeatures, bool keepHighlighted, params ObjectTypes.TypeCombo[] typeCombos)
        {
            // With params, a call that passes no type combos gives an empty array, not null. Only
            // an explicit null argument reaches this throw.
            if (typeCombos == null) throw new ArgumentNullException(nameof(typeCombos));
            if (typeCombos == null) throw new ArgumentOutOfRangeException(nameof(typeCombos));
            // The cue is the prompt given to SelectObject. The title is set separately below, so
            // the two can differ.
            Dialog selectDialog = Snap.UI.Selection.SelectObject(cue);
            selectDialog.AllowMultiple = false;
            selectDialog.Title = title;
            selectDialog.IncludeFeatures = includeFeatures;
            selectDialog.Scope = scope;
            selectDialog.KeepHighlighted = keepHighlighted;
            selectDialog.SetFilter(typeCombos);
            // Show returns only after the user has responded. Every field read below comes from
            // that response.
            Result selectResult = selectDialog.Show();
            // Cancel, Back, a null object list and an empty object list all give null. Otherwise
            // only the first selected object is returned, even though AllowMultiple is false.
            return selectResult.Response != Response.Cancel && selectResult.Response != Response.Back && selectResult.Objects != null && selectResult.Objects.Length != 0
                ? selectResult.Objects[0].NXOpenTaggedObject : null;
        }
        /// <summary>
        /// Selects a taggedObjects in the Unigraphics canvas. This will create a Snap Selection Dialog Object.
        /// </summary>
        /// <param name="title">I am the selection dialog title</param>
        /// <param name="cue">I am the selection dialog cue</param>
        /// <param name="scope">The scope of the selection</param>
        /// <param name="includeFeatures">Will you include features?</param>
        /// <param name="keepHighlighted">Will you keep the selected object highlighted?</param>
        /// <param name="typeCombos">What types can you select?</param>
        /// <returns></returns>
        public static TaggedObject[] SelectTaggedObjects(string title, string cue, Dialog.SelectionScope scope, bool includeFeatures, bool keepHighlighted, params ObjectTypes.TypeCombo[] typeCombos)
        {
            if (typeCombos == null) throw new ArgumentNullException(nameof(typeCombos));
            if (typeCombos == null) throw new ArgumentOutOfRangeException(nameof(typeCombos));
            Dialog selectDialog = Snap.UI.Selection.SelectObject(cue);
            // Multiple selection is enabled, so the result may hold any number of objects, in the
            // order Snap returns them.
            selectDialog.AllowMultiple = true;
            selectDialog.Title = title;
            selectDialog.IncludeFeatures = includeFeatures;
            selectDialog.Scope = scope;
            selectDialog.KeepHighlighted = keepHighlighted;
            selectDialog.SetFilter(typeCombos);
            Result selectResult = selectDialog.Show();
            // Never returns null. Cancel, Back and an empty selection all give an empty array, so
            // callers can chain Select and ToArray without a null check.
            return selectResult.Response != Response.Cancel && selectResult.Response != Response.Back && selectResult.Objects != null && selectResult.Objects.Length != 0
                ? selectResult.Objects.Select(obj => obj.NXOpenTaggedObject).ToArray() : new TaggedObject[0];
        }

        /// <summary>
        /// Selects a component part from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to the component.</returns>
        public static Component SelectComponent()
        {
            // The cast lets a null result through, so cancelling gives null. A returned object
            // that is not a Component would throw InvalidCastException here.
            return (Component)SelectTaggedObject(
                title: "Select Component",
                cue: "Select Component",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Component));
        }
        /// <summary>
        /// Selects component parts from the NX canvas.
        /// </summary>
        /// <returns>returns an array of assigned values to the components.</returns>
        public static Component[] SelectComponents()
        {
            // Cancelling gives an empty Component array, never null.
            return SelectTaggedObjects(
                title: "Select Components",
                cue: "Select Components",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Component))
                .Select(taggedObject => (Component)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a curve from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to curve.</returns>
        public static Curve SelectCurve()
        {
            // Four type combos (line, arc, conic and spline) are offered, and every pick is cast
            // to the Curve base type. Only these kinds are selectable.
            return (Curve)SelectTaggedObject(
                title: "Select Curve",
                cue: "Select Curve",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Line),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Arc),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Conic),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Spline));
        }
        /// <summary>
        /// Selects curves from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to curves.</returns>
        public static Curve[] SelectCurves()
        {
            // Each element is cast to Curve. The array is empty when the user cancels or selects
            // nothing.
            return SelectTaggedObjects(
                title: "Select Curves",
                cue: "Select Curves",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Line),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Arc),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Conic),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Spline))
                .Select(taggedObject => (Curve)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a line from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to Line.</returns>
        public static Line SelectLine()
        {
            return (Line)SelectTaggedObject(
                title: "Select Line",
                cue: "Select Line",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Line));
        }
        /// <summary>
        /// Selects lines from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to lines.</returns>
        public static Line[] SelectLines()
        {
            return SelectTaggedObjects(
                title: "Select Lines",
                cue: "Select Lines",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Line))
                .Select(taggedObject => (Line)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a arc from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to Arc.</returns>
        public static Arc SelectArc()
        {
            return (Arc)SelectTaggedObject(
                title: "Select Arc",
                cue: "Select Arc",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Arc));
        }
        /// <summary>
        /// Selects arcs from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to arcs.</returns>
        public static Arc[] SelectArcs()
        {
            return SelectTaggedObjects(
                title: "Select Arcs",
                cue: "Select Arcs",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Arc))
                .Select(taggedObject => (Arc)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a body from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to solid body.</returns>
        public static Body SelectSolidBody()
        {
            // Only the solid subtype is in the filter, so sheet bodies cannot be picked.
            return (Body)SelectTaggedObject(
                title: "Select Solid Body",
                cue: "Select Solid Body",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySolid));
        }
        /// <summary>
        /// Selects solid bodies from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to solid bodies.</returns>
        public static Body[] SelectSolidBodies()
        {
            return SelectTaggedObjects(
                title: "Select Solid Bodies",
                cue: "Select Solid Bodies",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySolid))
                .Select(taggedObject => (Body)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a body from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to body.</returns>
        public static Body SelectBody()
        {
            // Two combos, sheet and solid, are passed, so either subtype of body can be picked
            // with one click.
            return (Body)SelectTaggedObject(
                title: "Select Body",
                cue: "Select Body",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySheet),
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySolid));
        }
        /// <summary>
        /// Selects bodies from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to bodies.</returns>
        public static Body[] SelectBodies()
        {
            // This filter uses the general body subtype rather than the sheet and solid pair that
            // SelectBody passes.
            return SelectTaggedObjects(
                title: "Select Bodies",
                cue: "Select Bodies",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodyGeneral))
                .Select(taggedObject => (Body)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a sheet body from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to sheet body.</returns>
        public static Body SelectSheetBody()
        {
            // Only the sheet subtype is in the filter, so solid bodies cannot be picked.
            return (Body)SelectTaggedObject(
                title: "Select Sheet Body",
                cue: "Select Sheet Body",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySheet));
        }
        /// <summary>
        /// Selects sheet bodies from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to sheet bodies.</returns>
        public static Body[] SelectSheetBodies()
        {
            return SelectTaggedObjects(
                title: "Select Sheet Bodies",
                cue: "Select Sheet Bodies",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Body, ObjectTypes.SubType.BodySheet))
                .Select(taggedObject => (Body)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a face from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to face.</returns>
        public static Face SelectFace()
        {
            return (Face)SelectTaggedObject(
                title: "Select Face",
                cue: "Select Face",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Face));
        }
        /// <summary>
        /// Selects a planar face from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to planar face.</returns>
        public static Face SelectPlanarFace()
        {
            // The title and cue are the same as in SelectFace. Only the planar-face subtype in the
            // filter tells the two apart.
            return (Face)SelectTaggedObject(
                title: "Select Face",
                cue: "Select Face",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Face, ObjectTypes.SubType.FacePlane));
        }
        /// <summary>
        /// Selects a planar face from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to planar face.</returns>
        public static Face[] SelectPlanarFaces()
        {
            // Planar-face subtype only. Cancelling gives an empty array.
            return SelectTaggedObjects(
                title: "Select Faces",
                cue: "Select Faces",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Face, ObjectTypes.SubType.FacePlane))
                .Select(taggedObject => (Face)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects faces from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to faces.</returns>
        public static Face[] SelectFaces()
        {
            return SelectTaggedObjects(
                title: "Select Faces",
                cue: "Select Faces",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Face))
                .Select(taggedObject => (Face)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects an edge from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to edge.</returns>
        public static Edge SelectEdge()
        {
            return (Edge)SelectTaggedObject(
                title: "Select Edge",
                cue: "Select Edge",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Edge));
        }
        /// <summary>
        /// Selects edges from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to edges.</returns>
        public static Edge[] SelectEdges()
        {
            return SelectTaggedObjects(
                title: "Select Edges",
                cue: "Select Edges",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Edge))
                .Select(taggedObject => (Edge)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a spline from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to spline.</returns>
        public static Spline SelectSpline()
        {
            return (Spline)SelectTaggedObject(
                title: "Select Spline",
                cue: "Select Spline",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Spline));
        }
        /// <summary>
        /// Selects splines from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to splines.</returns>
        public static Spline[] SelectSplines()
        {
            return SelectTaggedObjects(
                title: "Select Splines",
                cue: "Select Splines",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: false,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Spline))
                .Select(taggedObject => (Spline)taggedObject).ToArray();
        }
        /// <summary>
        /// Selects a feature from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to feature.</returns>
        public static Feat.Feature SelectFeature()
        {
            // includeFeatures is true here and in SelectFeatures only. Every other helper passes
            // false, because they filter on geometry rather than features.
            return (Feat.Feature)SelectTaggedObject(
                title: "Select Feature",
                cue: "Select Feature",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: true,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Feature));
        }
        /// <summary>
        /// Selects features from the NX canvas.
        /// </summary>
        /// <returns>returns an assigned value to features.</returns>
        public static Feat.Feature[] SelectFeatures()
        {
            return SelectTaggedObjects(
                title: "Select Features",
                cue: "Select Features",
                scope: Dialog.SelectionScope.AnyInAssembly,
                includeFeatures: true,
                keepHighlighted: false,
                new ObjectTypes.TypeCombo(ObjectTypes.Type.Feature))
                .Select(taggedObject => (Feat.Feature)taggedObject).ToArray();
        }

        partial class SingleSelector<TSource> where TSource : TaggedObject
        {
            /// <summary>
            /// Maps TSource to a UF selection mask. Only Component and Edge are supported. Any other
            /// type throws when this property is read, which happens inside InitializeProc. That
            /// catch turns it into a 0 init status.
            /// </summary>
            static UFUi.Mask SourceMask => typeof(TSource) == typeof(Component) ? Constants.Mask_Component :
                typeof(TSource) == typeof(Edge) ? Constants.Mask_Edge :
                throw new ArgumentOutOfRangeException(nameof(TSource), $"Type \"{typeof(TSource).Name}\" is not implemented for TSource selection.");


            /// <summary>
            /// These defaults give the dialog its text when the caller sets nothing before Execute.
            /// </summary>
            public string Title { get; set; } = "Select Single Object";
            public string Cue { get; set; } = "Select Single Object";
            /// <summary>
            /// The scope is stored as the NXOpen enum and cast to int at the UF call in Execute.
            /// </summary>
            public NXOpen.Selection.SelectionScope Scope { get; set; } = NXOpen.Selection.SelectionScope.AnyInAssembly;
            public bool KeepObjectsHighlighted { get; set; } = false;

            /// <summary>
            /// Opens the UF single-object selection dialog, with InitializeProc as its init
            /// callback. The dialog is configured by the properties above, so set them before
            /// calling this.
            /// </summary>
            public void Execute()
            {
                // Holds three coordinates. The dialog writes the picked view point into this
                // array, so it must be allocated before the call.
                double[] view_pt = new double[3];
                // The cue comes before the title in this call, the reverse of the property order
                // above.
                Globals.TheUFSession.Ui.SelectWithSingleDialog(
                    Cue,
                    Title,
                    (int)Scope,
                    InitializeProc,
                    IntPtr.Zero,
                    out int resp,
                    out Tag obj,
                    view_pt,
                    out Tag view);
            }
            /// <summary>
            /// Accepts only objects of TSource.
            /// </summary>
            static int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_) =>
                (int)(NXOpen.Utilities.NXObjectManager.Get(_object) is TSource ? SelFilterResponse.Accept : SelFilterResponse.Reject);

            /// <summary>
            /// The dialog goes on after each pick.
            /// </summary>
            static int CallbackProc(int num_selected, Tag[] selected_objects, int num_deselected, Tag[] deselected_objects, IntPtr user_data, IntPtr select_) => (int)SelCbResponse.Continue;

            /// <summary>
            /// Sets the mask first and then the filter and callback. Both use the same select_
            /// handle that the dialog supplied for this run.
            /// </summary>
            int InitializeProc(IntPtr select_, IntPtr user_data)
            {
                try
                {
                    // Clears every type and then enables only SourceMask. The count of 1 must
                    // match the length of the mask array passed.
                    Globals.TheUFSession.Ui.SetSelMask(select_, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, 1, new UFUi.Mask[] { SourceMask });
                    Globals.TheUFSession.Ui.SetSelProcs(select_, new UFUi.SelFilterFnT(FilterProc), new UFUi.SelCbFnT(CallbackProc), user_data);
                    return 1;
                }
                catch (Exception initializeException)
                {
                    // This also catches the ArgumentOutOfRangeException raised by SourceMask for
                    // an unsupported TSource.
                    initializeException._PrintException("Exception occurred during initialization process.");
                    return 0;
                }
            }
        }
    }
}
