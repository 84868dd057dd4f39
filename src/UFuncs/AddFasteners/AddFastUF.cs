/*
 * Manages fastener components in an NX assembly and cuts them out of a target body.
 * GetValidFasteners finds fastener children on layers 99, 98 or 97 under the work component, or
 * under the root component if there is no work component. WaveIn puts each fastener that is not
 * yet subtracted into a pre-subtraction reference set, WAVE-links its first solid body into the
 * work part, and subtracts that body from the target body. It then switches every fastener to its
 * post-subtraction reference set and corrects BODY reference-set membership. Other members place
 * fasteners interactively by dragging them with the mouse, set the grid and WCS, change or
 * substitute reference sets, and build a PLAN view. Several pieces of static state are shared
 * across calls: the saved display part, work part and work component (FullRegister must run before
 * FullUnregister), the component being dragged, the saved translucency and CurrentReferenceSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaZa.Extensions;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.Positioning;
using NXOpen.UF;
using NXOpen.Utilities;
using Snap;
using Snap.NX;
using Block = NXOpen.Features.Block;
using Component = NXOpen.Assemblies.Component;
using ExtractFace = NXOpen.Features.ExtractFace;
using Part = NXOpen.Part;
using Position = Snap.Position;
using String = System.String;
using Type = Snap.NX.ObjectTypes.Type;
using Vector = Snap.Vector;

namespace TalvaZa.UFuncs.AddFasteners
{
    public sealed partial class AddFastUF
    {
        #region Fields
        /// <summary>
        /// Backing field for AddFast; it stays null until AddFast is first read.
        /// </summary>
        private static AddFastUF _addFastUf;
        #endregion

        #region Constructor
        /// <summary>
        /// The constructor is private, so an instance can only come from AddFast. Because AddFast
        /// creates just one instance, the static CurrentReferenceSet is set to CBORE only on that
        /// first access.
        /// </summary>
        private AddFastUF()
        {
            CurrentReferenceSet = "CBORE";
        }

        /// <summary>
        /// Creates the single instance on first read and returns that same object on every later
        /// read.
        /// </summary>
        public static AddFastUF AddFast => _addFastUf ?? (_addFastUf = new AddFastUF());
        #endregion


        #region Wave Link Fastener
        /// <summary>
        /// Lazy iterator, so the assembly is read again each time the result is enumerated. It
        /// yields children that are fasteners, are not suppressed, have a Part prototype, and sit
        /// on layer 99, 98 or 97 in their owning part. If there is neither a root component nor a
        /// work component, or the container has no children, nothing is yielded.
        /// </summary>
        public IEnumerable<Component> GetValidFasteners
        {
            get
            {
                // These are the layers GetFastenerLayer assigns: 99 for ordinary subtracted
                // fasteners, 98 for HANDLING and WIRE_TAP, and 97 for TOOLING.
                int[] layerArray = { 99, 98, 97 };
                var rootComponent = Globals._WorkPart.ComponentAssembly.RootComponent;
                var workComponent = Globals._WorkComponent;
                Component container = null;
                if (rootComponent != null) container = rootComponent;
                // When both exist, the work component is used instead of the root component, so
                // only children of the active subassembly are considered.
                if (workComponent != null) container = workComponent;
                if (container == null) yield break;
                if (!container.GetChildren().Any()) yield break;
                foreach (Component component in container.GetChildren())
                {
                    int layer;

                    if (!component._IsFastener()) continue;
                    if (component.IsSuppressed) continue;
                    if (component.Prototype is Part == false) continue;
                    // The layer is read from the component as its direct owner holds it, through
                    // MapComponentFromParent. The occurrence's own layer is not used.
                    layer = component.DirectOwner.MapComponentFromParent(component).Layer;
                    // Skips the component when its layer matches none of the three, for example a
                    // fastener on layer 1.
                    if (layerArray.All(i => i != layer)) continue;
                    yield return component;

                }
            }
        }

        /// <summary>
        /// A valid fastener counts as unsubtracted when TryGetExtractFace finds no unbroken
        /// fastener linked body in the work part whose source is that component. Every fastener
        /// rebuilds the full linked-body list, so the cost grows with fasteners times links.
        /// </summary>
        public IEnumerable<Component> GetUnsubtractedFasteners => GetValidFasteners.Where(fastener => !IsFastenerSubtracted(fastener));

        /// <summary>
        /// Handler for the OK action. It makes the work part the display part, links and subtracts
        /// fasteners through WaveIn, then builds the PLAN view from the current WCS. The display
        /// part that was current on entry is restored afterwards.
        /// </summary>
        public void PressOkButton()
        {
            var currDisplayPart = Snap.Globals.DisplayPart;

            try
            {
                // Parts are compared by tag. The display part is changed only when it differs from
                // the work part.
                if (Snap.Globals.DisplayPart.NXOpenTag != Snap.Globals.WorkPart.NXOpenTag) Snap.Globals.DisplayPart = Snap.Globals.WorkPart;
                WaveIn();
                // WCS.Save creates a coordinate-system object, which MakePlanView deletes once the
                // view is saved.
                MakePlanView(Globals._DisplayPart.WCS.Save());
            }
            finally
            {
                // Runs even when WaveIn or MakePlanView throws, so the caller always gets back the
                // display part it started with.
                if (currDisplayPart.NXOpenTag != Snap.Globals.DisplayPart.NXOpenTag) Snap.Globals.DisplayPart = currDisplayPart;
            }
        }

        /// <summary>
        /// Static and shared by every caller. AddSingleComponent reads it after a successful
        /// placement to set the subtract attribute and the layer.
        /// </summary>
        public static string CurrentReferenceSet { get; set; }

        /// <summary>
        /// Picks the target body and collects the unsubtracted fasteners. When the work part is not
        /// displayed, it adds them to the work part's BODY set. It sets the pre-subtraction sets,
        /// makes one linked body per fastener and subtracts each. With the work part displayed, it
        /// then applies post-subtraction sets and BODY membership. Any exception, including the
        /// layer-1 checks, is printed rather than rethrown.
        /// </summary>
        public void WaveIn()
        {
            try
            {
                // SingleOrDefault throws when two Block features are named DYNAMIC BLOCK; that
                // exception reaches the catch below and is printed.
                var dynamicBlock = Globals._WorkPart.Features.OfType<Block>().SingleOrDefault(block => block.Name == "DYNAMIC BLOCK");
                // The visible undo mark is placed before any reference set, link or boolean is
                // created, so everything after it can be undone as one step.
                Snap.Globals.SetUndoMark(Snap.Globals.MarkVisibility.Visible, "Set Subtraction Sets");
                Snap.NX.Body subtractionBody;
                if (dynamicBlock != null) subtractionBody = Globals._WorkPart._DynamicBlock().GetBodies()[0]; //if there is a dynamic block, we use that because there may be more than one Body on Layer 1.
                else
                {
                    // Without a dynamic block, the display part's layer-1 bodies decide the
                    // target. With zero bodies it throws, with exactly one that body is used, and
                    // with two or more it throws. Both error messages name the work part's leaf
                    // name.
                    var layerOneBodies = Snap.Globals.DisplayPart.Bodies.Where(body => body.Layer == 1).ToArray();
                    switch (layerOneBodies.Length)
                    {
                        case 0: throw new InvalidOperationException(Snap.Globals.WorkPart.NXOpenPart.Leaf + " does not have a dynamic block and does not have a solid body on layer 1.");
                        case 1: subtractionBody = layerOneBodies[0]; break;
                        default: throw new InvalidOperationException(Snap.Globals.WorkPart.NXOpenPart.Leaf + " does not have a dynamic block and has more than one solid body on layer 1.");
                    }
                }
                // ToList fixes the set of fasteners now, before links exist. Otherwise a later
                // enumeration would re-run IsFastenerSubtracted and see none left.
                var fastenerList = GetUnsubtractedFasteners.ToList();

                //User may have selected a different Work Part; make sure we're adding fasteners to the correct Body refset.
                if (Globals._WorkPart.Tag != Globals._DisplayPart.Tag)
                {
                    // The fasteners are added to the BODY set of the work part (a subassembly
                    // here), not of the display part.
                    var bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                    bodyRefSet.AddObjectsToReferenceSet(fastenerList.ToArray());
                }

                // Runs before CreateLinkedBody, so each fastener shows the set chosen by
                // GetPreSubtractionRefset (the subtraction set, SHORT-TAP or TOOLING) when its
                // body is linked.
                fastenerList.ForEach(SetPreSubtractionReferenceSet);
                // Builds one linked-body feature per fastener, in the same order as fastenerList.
                var extractFaceArray = fastenerList.Select(fastener => CreateLinkedBody(fastener)).ToArray();

                // Runs one subtract per linked body against the same target body, with the body of
                // each link feature as the tool.
                extractFaceArray.ToList().ForEach(face => Snap.Create.Subtract(subtractionBody, new[] { face.Body }));
                var partChanged = false;
                // When a subassembly is the work part, the current parts are saved and the work
                // part is displayed before the reference sets are changed.
                if (Globals._WorkPart.Tag != Globals._DisplayPart.Tag)
                {
                    partChanged = true;
                    // FullRegister saves the display part, work part and work component so that
                    // FullUnregister can restore them once the display part has been changed.
                    FullRegister();
                    Globals._DisplayPart = (Part)Snap.Globals.WorkPart; //a subtraction Body is not valid unless it's in the Display Part.
                }

                // Applies to every valid fastener, not only the ones linked in this call, so
                // fasteners linked earlier are reset as well.
                SetPostSubtractionReferenceSet();
                // Must follow SetPostSubtractionReferenceSet, because it decides BODY membership
                // by layer after the sets have been switched.
                AddRemoveFromBodyReferenceSet();
                // Restores the saved display part and work part or work component, only when they
                // were changed above.
                if (partChanged) FullUnregister();
            }

            catch (Exception exception)
            {
                exception._PrintException();
            }
        }

        /// <summary>
        /// Makes the work part the display part and removes any existing PLAN view. It orients the
        /// work view to csys, saves it as PLAN, and puts Top back in layout L1 in place of PLAN. A
        /// null csys throws ArgumentOutOfRangeException. The csys passed in is deleted at the end.
        /// </summary>
        public static void MakePlanView(CartesianCoordinateSystem csys)
        {
            if (csys == null) throw new ArgumentOutOfRangeException("csys");
            const string viewName = "PLAN";
            var theSession = Session.GetSession();
            var ufSession = UFSession.GetUFSession();
            Globals._DisplayPart = Globals._WorkPart;

            // Any old PLAN view must be removed before SaveAs reuses the name PLAN.
            var existingViewObject = Globals._WorkPart._FindModelingViewOrNull("PLAN");
            if (existingViewObject != null)
            {
                var layout = Globals._WorkPart.Layouts.FindObject("L1");
                ModelingView toReplace = Globals._WorkPart.ModelingViews.WorkView;
                ModelingView newView = Globals._WorkPart.ModelingViews.FindObject("Top");
                // The current work view in layout L1 is swapped for Top before PLAN is deleted, so
                // the view being deleted is not the one the layout shows.
                layout.ReplaceView(toReplace, newView, true);
                ModelingView viewToDelete = Globals._WorkPart.ModelingViews.FindObject("PLAN");
                Snap.NX.NXObject.Wrap(viewToDelete.Tag).Delete();
            }
            ufSession.View.SetViewMatrix("", 3, csys.Tag, null); //if we don't do this, then set the view orientation to "TOP" then if the next step is user-cancelled the user wil not be in a top view.
            // Saves the work view, now oriented to csys, as a new view named PLAN. The two false
            // flags are passed unchanged to SaveAs.
            var planView = Globals._DisplayPart.Views.SaveAs(Globals._DisplayPart.ModelingViews.WorkView, viewName, false, false);
            var layout1 = Globals._DisplayPart.Layouts.FindObject("L1");
            ModelingView toReplace1 = (ModelingView)planView;
            ModelingView newView1 = Globals._DisplayPart.ModelingViews.FindObject("Top");
            // Swaps PLAN out of layout L1 for Top. PLAN keeps the saved orientation as a named
            // view.
            layout1.ReplaceView(toReplace1, newView1, true);
            // The caller's csys is deleted here and must not be used after this call.
            // PressOkButton passes a freshly saved WCS for this reason.
            Snap.NX.NXObject.Wrap(csys.Tag).Delete();
        }

        /// <summary>
        /// Adds two 8mm-shcs-020 components, named SHORT-TAP and on layer 98, to the work part,
        /// tagged with subtract attribute WIRE_TAP. They are placed at fixed plan positions
        /// relative to a WCS that is temporarily rotated 90 degrees about X.
        /// </summary>
        public void InsertWireTaps()
        {
            Snap.Globals.SetUndoMark(Snap.Globals.MarkVisibility.Visible, "WIRE_TAP");
            // Only when the work part is displayed, the three fastener layers are made selectable
            // so the new taps can be picked.
            if (Globals._WorkPart.Tag == Globals._DisplayPart.Tag) new[] { 99, 98, 97 }.ToList().ForEach(i => Snap.Globals.LayerStates[i] = Snap.Globals.LayerState.Selectable);
            Part part;
            // A zero result from IsLoaded leads to opening the library file; otherwise the part
            // already in the session is found by name.
            var loadCount = Globals.TheUFSession.Part.IsLoaded(@"8mm-shcs-020");
            if (loadCount == 0)
            {
                PartLoadStatus partLoadStatus1;
                const string path = @"G:\0Library\Fasteners\Metric\SocketHeadCapScrews\008\8mm-shcs-020.prt";
                part = (Part)Globals.TheSession.Parts.OpenBase(path, out partLoadStatus1);
                // The load status is only disposed here. It is never inspected, so a partial load
                // is not reported.
                partLoadStatus1.Dispose();
            }
            else part = (Part)Globals.TheSession.Parts.FindObject(@"8mm-shcs-020");

            //Set WCS so XC and YC are plan X and plan Y.
            Globals._DisplayPart.WCS.Rotate(WCS.Axis.XAxis, 90);
            // The saved rotated WCS provides the orientation matrix for both components and the
            // frame that the test points are mapped from.
            var saveWcs = Globals._DisplayPart.WCS.Save();

            var matrix3X3 = saveWcs.Orientation.Element;
            // Test coordinates are in inches. An inch part uses them as they are, and a metric
            // part multiplies them by 25.4. For example, 0.875 becomes 22.225 mm, 1 becomes 25.4
            // mm and 3 becomes 76.2 mm, so the two taps sit 50.8 mm apart along XC.
            var conversion = Globals._DisplayPart.PartUnits == BasePart.Units.Inches ? 1 : 25.4;
            var testPoint1 = new[] { 1.0 * conversion, 0.875 * conversion, 0.0 };
            var testPoint2 = new[] { 3.0 * conversion, 0.875 * conversion, 0.0 };

            var abs1 = new double[3];
            // First step of a two-step mapping: each test point goes from WCS coordinates to
            // absolute, then from absolute to work coordinates. This gives coordinates in the work
            // part, whose ComponentAssembly adds the taps.
            Globals.TheUFSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, testPoint1, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, abs1);
            var abs2 = new double[3];
            Globals.TheUFSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_WCS_COORDS, testPoint2, NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, abs2);
            var work1 = new double[3];
            Globals.TheUFSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, abs1, NXOpen.UF.UFConstants.UF_CSYS_WORK_COORDS, work1);
            var work2 = new double[3];
            Globals.TheUFSession.Csys.MapPoint(NXOpen.UF.UFConstants.UF_CSYS_ROOT_COORDS, abs2, NXOpen.UF.UFConstants.UF_CSYS_WORK_COORDS, work2);

            var point1 = new Point3d(work1[0], work1[1], work1[2]);
            var point2 = new Point3d(work2[0], work2[1], work2[2]);
            PartLoadStatus partLoadStatus3;
            // Reference set SHORT-TAP on layer 98 matches what GetPreSubtractionRefset and
            // GetFastenerLayer give a WIRE_TAP fastener.
            var component1 = Globals._WorkPart.ComponentAssembly.AddComponent(part, "SHORT-TAP", "8mm-shcs-020", point1, matrix3X3, 98, out partLoadStatus3);
            partLoadStatus3.Dispose();
            PartLoadStatus partLoadStatus2;
            var component2 = Globals._WorkPart.ComponentAssembly.AddComponent(part, "SHORT-TAP", "8mm-shcs-020", point2, matrix3X3, 98, out partLoadStatus2);
            partLoadStatus2.Dispose();
            // Undoes the earlier 90-degree rotation after both components are placed, so the WCS
            // ends where it started.
            Globals._DisplayPart.WCS.Rotate(WCS.Axis.XAxis, -90);
            // Update.Option.Now applies each attribute at once, unlike the Later option used
            // elsewhere in this class.
            component1.SetInstanceUserAttribute("subtract", -1, "WIRE_TAP", Update.Option.Now);
            component2.SetInstanceUserAttribute("subtract", -1, "WIRE_TAP", Update.Option.Now);
            // Removes the coordinate system created by WCS.Save.
            Snap.NX.NXObject.Delete(saveWcs);
        }

        /// <summary>
        /// Checks that the component is non-null, is a fastener, and is a child of the current work
        /// part, throwing otherwise. It then deletes the component's linked-body feature. It
        /// returns false when no unbroken fastener link points at it, and true after a deletion.
        /// </summary>
        public bool WaveOut(Component nxComponent)
        {
            if (nxComponent == null) throw new ArgumentNullException("nxComponent");
            if (!nxComponent._IsFastener()) throw new ArgumentException(@"Not a fastener");
            bool isInWorkPart;
            Globals.TheUFSession.Assem.OccIsInWorkPart(nxComponent.Tag, out isInWorkPart);
            if (!isInWorkPart) throw new ArgumentException(@"Occurence is not an immediate child.", "nxComponent");
            ExtractFace nxExtractFace;
            if (!TryGetExtractFace(nxComponent, out nxExtractFace)) return false;
            Snap.NX.NXObject.Wrap(nxExtractFace.Tag).Delete();
            return true;
        }

        /// <summary>
        /// Walks the root component's direct children, not the work component's, and calls WaveOut
        /// for each unsuppressed fastener. The count includes every fastener passed in, whether or
        /// not a link was deleted.
        /// </summary>
        public int WaveOut()
        {
            var faceDeleteCount = 0;
            foreach (var component in Globals._WorkPart.ComponentAssembly.RootComponent.GetChildren())
            {
                if (component.IsSuppressed) continue;
                if (!component._IsFastener()) continue;
                WaveOut(component);
                faceDeleteCount++;
            }
            return faceDeleteCount;
        }

        /// <summary>
        /// Sources are matched by JournalIdentifier against the linked bodies from
        /// GetFastenerLinkedBodies. The first match is returned; with no match the out value stays
        /// null and the result is false.
        /// </summary>
        public bool TryGetExtractFace(Component nxComponent, out ExtractFace nxExtractFace)
        {
            if (nxComponent == null) throw new ArgumentNullException("nxComponent");
            nxExtractFace = null;
            // The whole linked-body list is rebuilt on every call, so each lookup scans every
            // qualifying feature in the work part.
            var linkedBodies = GetFastenerLinkedBodies();
            foreach (var linkedBody in linkedBodies)
            {
                var linkedComponent = WaveLink.GetComponent(linkedBody.NxExtractFace);
                if (linkedComponent.JournalIdentifier != nxComponent.JournalIdentifier) continue;
                nxExtractFace = linkedBody.NxExtractFace;
                return true;
            }
            return false;
        }

        public bool IsFastenerSubtracted(Component nxComponent)
        {
            if (nxComponent == null) throw new ArgumentNullException("nxComponent");
            ExtractFace nxExtractFace;
            return TryGetExtractFace(nxComponent, out nxExtractFace);
        }

        /// <summary>
        /// Selects work-part features whose exact runtime type is ExtractFace (subclasses fail the
        /// GetType comparison) and whose journal identifier contains linked_body, ignoring case. It
        /// keeps links that are unbroken, come from a fastener and belong to an assembly, and pairs
        /// each with its xform origin.
        /// </summary>
        public IEnumerable<LinkedBody> GetFastenerLinkedBodies()
        {
            var query = Globals._WorkPart.Features.ToArray()
                             .Where(feature => feature.GetType() == typeof(ExtractFace)).Where(feature => feature.JournalIdentifier.ToLower().Contains("linked_body"))
                             .Select(feature => (ExtractFace)feature)
                             .Where(extract => !WaveLink.IsLinkBroken(extract))
                             .Where(extract => WaveLink.IsLinkApartOfFastener(extract)).Where(extract => WaveLink.IsLinkApartOfAssembly(extract)).Select(extract => new { extract, location = GetExtractPosition(extract) })
                             .Select(c => new LinkedBody(c.extract, c.location));
            // ToList runs the WaveLink checks and xform queries once, instead of on every
            // enumeration by the caller.
            return query.ToList();
        }
        #endregion


        #region Pre-Post Subtraction Reference Set
        /// <summary>
        /// The link's xform is asked for its point, which is returned as a Position for the
        /// LinkedBody record.
        /// </summary>
        private static Position GetExtractPosition(ExtractFace nxExtractFace)
        {
            if (nxExtractFace == null) throw new ArgumentNullException("nxExtractFace");
            Tag xformTag;
            Globals.TheUFSession.Wave.AskLinkXform(nxExtractFace.Tag, out xformTag);
            var point = new double[3];
            Globals.TheUFSession.So.AskPointOfXform(xformTag, point);
            return new Position(point);
        }

        public void SetPreSubtractionReferenceSet(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            // The replacement goes through the component's direct owner, so it works for fasteners
            // nested below the work part.
            nxComp.DirectOwner.ReplaceReferenceSet(nxComp, GetPreSubtractionRefset(nxComp));
        }

        /// <summary>
        /// Maps the layer in the owning part to the set used while linking: layer 99 takes the
        /// subtraction set from MainFormAddFasteners, 98 takes SHORT-TAP and 97 takes TOOLING. Any
        /// other layer throws ArgumentException; GetValidFasteners already filters to these three.
        /// </summary>
        public string GetPreSubtractionRefset(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            switch (nxComp.DirectOwner.MapComponentFromParent(nxComp).Layer)
            {
                case 99: return MainFormAddFasteners.GetSubtractionSet(nxComp);
                case 98: return "SHORT-TAP";
                case 97: return "TOOLING";
                default: throw new ArgumentException("Fastener not on proper layer.", "nxComp");
            }
        }

        public void SetPostSubtractionReferenceSet()
        {
            // ToList takes a snapshot first, so the reference-set changes do not run while the
            // assembly is being enumerated.
            GetValidFasteners.ToList().ForEach(SetPostSubtractionReferenceSet);
        }

        public void SetPostSubtractionReferenceSet(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            var referenceSet = GetPostSubtractionReferenceSet(nxComp);
            // The owner is asked to replace the set only when it differs, so fasteners already in
            // the right set are left as they are.
            if (nxComp.ReferenceSet != referenceSet) nxComp.DirectOwner.ReplaceReferenceSet(nxComp, referenceSet);
        }

        /// <summary>
        /// Layer 99 fasteners return to BODY. Layer 98 and 97 fasteners, such as taps and tooling,
        /// go to the set named Empty after subtraction.
        /// </summary>
        public string GetPostSubtractionReferenceSet(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            return nxComp.DirectOwner.MapComponentFromParent(nxComp).Layer == 99 ? "BODY" : "Empty";
        }
        #endregion


        #region Select Target
        /// <summary>
        /// Realigns the WCS to the dynamic block of the work part. Failures, such as a part with no
        /// dynamic block, are printed instead of thrown.
        /// </summary>
        public void BlockOrigin()
        {
            try { SetWcsToWorkPart(); }
            catch (Exception ex) { ex._PrintException(); }
        }

        public bool IsTargetSelected { get; private set; }

        /// <summary>
        /// Non-interactive target selection. The component's prototype must have a dynamic block,
        /// otherwise InvalidProgramException is thrown. The component becomes the work component,
        /// the WCS is aligned to the block, and the target is made translucent.
        /// </summary>
        public void SelectTarget(Snap.NX.Component snapComponent)
        {
            if (snapComponent == null || snapComponent.NXOpenComponent == null) throw new ArgumentNullException("snapComponent");
            if (!snapComponent.NXOpenComponent._Prototype()._HasDynamicBlock()) throw new InvalidProgramException("No dynamic block");
            Globals._WorkComponent = (Component)snapComponent;
            SetWcsToWorkPart();
            SetTranslucency(true);
            IsTargetSelected = true;
        }

        /// <summary>
        /// Interactive target selection. In batch mode the dialog is skipped and only the WCS,
        /// translucency and flag steps run, against the current work part.
        /// </summary>
        public void SelectTarget()
        {
            if (!Session.GetSession().IsBatch)
            {
                var targetSelectResult = Snap.UI.Selection.SelectObject("Select A Target Body");
                targetSelectResult.Title = "Select A Target Body";
                targetSelectResult.Scope = Snap.UI.Selection.Dialog.SelectionScope.UseDefault;
                targetSelectResult.SetFilter(Type.Body, Snap.NX.ObjectTypes.SubType.BodySolid);
                targetSelectResult.KeepHighlighted = false;
                targetSelectResult.IncludeFeatures = false;
                targetSelectResult.AllowMultiple = false;
                var result = targetSelectResult.Show();
                switch (result.Response)
                {
                    // Back and Cancel throw MemberAccessException, which callers such as
                    // SelectChangeReferenceSet use to mean the user picked nothing.
                    case Snap.UI.Response.Back:
                    case Snap.UI.Response.Cancel:
                        throw new MemberAccessException("Nothing selected");
                    case Snap.UI.Response.Ok:
                        {
                            // The Ok response does not change the work component. It only requires
                            // the current work part to have a dynamic block, and throws otherwise.
                            if (Globals._WorkPart._HasDynamicBlock()) break;
                            throw new InvalidProgramException();
                        }

                    default:
                        {
                            if (result.Objects.Any())
                            {
                                // More than one selected object throws. A single selected body
                                // that is not an occurrence leaves the work component unchanged.
                                if (result.Objects.Length != 1) throw new ArgumentOutOfRangeException();
                                if (result.Object.IsOccurrence) Globals._WorkComponent = (Component)result.Object.OwningComponent;
                            }
                            break;
                        }
                }

            }

            SetWcsToWorkPart();
            SetTranslucency(true);
            IsTargetSelected = true;
        }

        /// <summary>
        /// Holds the translucency saved before an object was set to 75; -1 means nothing is saved.
        /// </summary>
        private static int _translucency = -1;

        /// <summary>
        /// The target is the first dynamic-block body when the work part is displayed, and the work
        /// component otherwise. Turning on saves the current value and sets 75, or does nothing if
        /// it is already 75. Turning off restores the saved value and clears it, or sets 0 when
        /// nothing is saved but the object is at 75. For example, 20 becomes 75 then 20 again.
        /// Every exception is swallowed.
        /// </summary>
        public static void SetTranslucency(bool makeTranslucent)
        {
            try
            {
                var nxObject = Globals._WorkPart.Tag == Globals._DisplayPart.Tag ? (Snap.NX.NXObject)Globals._WorkPart._DynamicBlock().GetBodies()[0] : Snap.NX.NXObject.Wrap(Globals._WorkComponent.Tag);
                if (makeTranslucent)
                {
                    if (nxObject.Translucency == 75) return;
                    _translucency = nxObject.Translucency;
                    nxObject.Translucency = 75;
                }
                else
                {
                    var makeOpaque = _translucency == -1 && nxObject.Translucency == 75;
                    nxObject.Translucency = makeOpaque ? 0 : _translucency;
                    if (!makeOpaque) _translucency = -1;
                }
            }
            catch { }
        }
        #endregion


        #region Fastener
        /// <summary>
        /// Maps a subtract attribute to a layer: HANDLING and WIRE_TAP give 98, TOOLING gives 97,
        /// and any other non-empty value gives 99. A null or empty value throws
        /// ArgumentNullException.
        /// </summary>
        public static int GetFastenerLayer(string referenceSet)
        {
            if (String.IsNullOrEmpty(referenceSet)) throw new ArgumentNullException("referenceSet");
            switch (referenceSet)
            {
                case "HANDLING": return 98;
                case "TOOLING": return 97;
                case "WIRE_TAP": return 98;
                default: return 99;
            }
        }

        public Component AddSingleFastener(Part nxPart, string subtractAttribute)
        {
            if (nxPart == null) throw new ArgumentNullException("nxPart");
            if (String.IsNullOrEmpty(subtractAttribute)) throw new ArgumentNullException("subtractAttribute");
            // Jack screws are added in CBORE and every other fastener in BODY_EDGE, both at the
            // origin.
            var referenceSet = nxPart._IsJckScrew() ? "CBORE" : "BODY_EDGE";
            return AddSingleFastener(nxPart, referenceSet, subtractAttribute, Position.Origin);
        }

        public Component AddSingleFastener(Part nxPart, string referenceSet, string subtractAttribute, Position position)
        {
            if (nxPart == null) throw new ArgumentNullException("nxPart");
            if (String.IsNullOrEmpty(subtractAttribute)) throw new ArgumentNullException("subtractAttribute");
            if (String.IsNullOrEmpty(referenceSet)) throw new ArgumentNullException("referenceSet");
            // The layer follows the subtract attribute, not the reference set. For example,
            // attribute TOOLING puts the component on layer 97 whatever set it is shown in.
            var layer = GetFastenerLayer(subtractAttribute);
            var orientation = MapWcsToWork(Orientation.Identity);
            var nxComponent = AddComponent(nxPart, referenceSet, null, position, orientation, layer);
            // Update.Option.Later defers the update, so the attribute is written without forcing
            // an immediate model update.
            nxComponent.SetInstanceUserAttribute("subtract", -1, subtractAttribute, Update.Option.Later);
            return nxComponent;
        }

        /// <summary>
        /// Adds partToAdd to the session's work part. Defaults are the set named Entire Part,
        /// identity orientation, layer 0, and a name taken from the file name without extension, so
        /// a path ending in 8mm-shcs-020.prt gives 8mm-shcs-020.
        /// </summary>
        public static Component AddComponent(Part partToAdd, String referenceSetName = @"Entire Part", String componentName = null, Position basePoint = default(Position), Orientation orientation = null, int layer = 0)
        {
            if (orientation == null) orientation = Orientation.Identity;
            if (componentName == null) componentName = Path.GetFileNameWithoutExtension(partToAdd.FullPath);
            PartLoadStatus partLoadStatus;
            var component = Session.GetSession().Parts.Work.ComponentAssembly.AddComponent(partToAdd, referenceSetName, componentName, (Point3d)basePoint, orientation, layer, out partLoadStatus);
            partLoadStatus.Dispose();
            return component;
        }

        /// <summary>
        /// Adds the main grid jig jack component to the Work Part and adds grid of jack screws to the Display Part.
        /// </summary>
        /// <param name="form">The fasteners dialog.</param>
        /// <param name="snapPart">The dynamic block component's prototype part. e.g. 48.50.290 dynamic block part.</param>
        /// <returns></returns>
        internal Snap.NX.Component[] AddComponentJigJacks(MainFormAddFasteners form, Snap.NX.Part snapPart)
        {
            // Places the first jack screw interactively in the GRID set. It aligns the WCS to it,
            // forces 1.000 grid spacing and a visible grid, then places repeat copies in
            // BODY_EDGE. It returns all placed components, or null when the first placement is
            // cancelled.
            if (form == null) throw new ArgumentNullException("form");
            if (snapPart?.NXOpenPart == null) throw new ArgumentNullException("snapPart");

            // The form's grid spacing and grid checkbox are saved so the finally block can restore
            // them after the placement settings are forced.
            var gridSpacing = form.cmbGridSpacing.SelectedItem;
            var gridVisible = form.chkGrid.Checked;

            try
            {
                var dynamicBlockJackScrew = AddSingleComponent(snapPart, @"GRID", form.cmbReferenceSet.Text);
                if (dynamicBlockJackScrew == null) return null;
                // The first component's work-coordinate position and orientation are mapped to
                // absolute before the display part's WCS is set.
                var absolutePosition = MapWorkToAbsolute(dynamicBlockJackScrew.Position);  //this should match the Block Csys, approximately
                var absoluteOrientation = MapWorkToAbsolute(dynamicBlockJackScrew.Orientation);
                Globals._DisplayPart.WCS.SetOriginAndMatrix((Point3d)absolutePosition, (Matrix3x3)absoluteOrientation);
                form.cmbGridSpacing.SelectedItem = new MainFormAddFasteners.GridSpacing(1, "1.000");
                form.chkGrid.Checked = true;
                var workComponentArray = AddMultipleComponents(form, snapPart, "BODY_EDGE", dynamicBlockJackScrew.Position); //specifying  the position will override grid snapping and keep the xform screws on grid.
                // Moves the first component from GRID to BODY_EDGE once the rest are placed, in
                // line with the repeat copies.
                dynamicBlockJackScrew.NXOpenComponent._ReferenceSet(@"BODY_EDGE"); //removes jack screw component from display part.
                // With no repeat copies, only the first component is returned.
                if (workComponentArray == null || !workComponentArray.Any()) return new[] { dynamicBlockJackScrew };
                var finalList = new List<Snap.NX.Component> { dynamicBlockJackScrew };
                finalList.AddRange(workComponentArray);
                return finalList.ToArray();
            }
            finally
            {
                form.cmbGridSpacing.SelectedItem = gridSpacing;
                form.chkGrid.Checked = gridVisible;
            }
        }

        /// <summary>
        /// Keeps placing components until the user cancels. The first starts at the given position
        /// and each later one at the previous component's position. Every accepted component gets
        /// the form's reference-set text as its subtract attribute. Batch sessions throw, because
        /// placement needs the mouse.
        /// </summary>
        internal Snap.NX.Component[] AddMultipleComponents(MainFormAddFasteners form, Snap.NX.Part snapPart, string referenceSet, Position position)
        {
            if (form == null) throw new ArgumentNullException("form");
            if (snapPart?.NXOpenPart == null) throw new ArgumentNullException("snapPart");
            if (String.IsNullOrEmpty(referenceSet)) throw new ArgumentNullException("referenceSet");
            if (Globals.TheSession.IsBatch) throw new BadImageFormatException("You can't run this method when your NX Session is in batch mode.");
            var componentList = new List<Snap.NX.Component>();
            Snap.NX.Component primaryComponent = null;
            do
            {
                var position2 = ReferenceEquals(primaryComponent, null) ? position : primaryComponent.Position;
                primaryComponent = AddSingleComponent(snapPart, referenceSet, form.cmbReferenceSet.Text, position2);
                // A null result sends continue to the loop condition, which then ends the loop, so
                // the cancelled placement is not added.
                if (primaryComponent == null) continue;
                primaryComponent.NXOpenComponent.SetInstanceUserAttribute("subtract", -1, form.cmbReferenceSet.Text, Update.Option.Later);
                componentList.Add(primaryComponent);
            } while (primaryComponent != null);
            return componentList.ToArray();
        }
        #endregion


        #region Grid
        /// <summary>
        /// The getter reads the major spacing of the rectangular uniform grid. In the setter,
        /// values below 0.0001 turn snapping off and hide the grid without changing the stored
        /// size. Other values turn snapping on and store the size with the two trailing 1 values.
        /// For example, 0 turns snapping off and 0.5 snaps to 0.5.
        /// </summary>
        public double GridSpacing
        {
            get { return Globals._WorkPart.Preferences.Workplane.GetRectangularUniformGridSize().MajorGridSpacing; }
            set
            {
                var unSnap = value < .0001;
                Globals._WorkPart.Preferences.Workplane.SnapToGrid = !unSnap;
                if (unSnap)
                {
                    GridVisible = false;
                    return;
                }
                Globals._WorkPart.Preferences.Workplane.SetRectangularUniformGridSize(new NXOpen.Preferences.WorkPlane.GridSize(value, 1, 1));
            }
        }

        public bool GridVisible
        {
            get { return Globals._WorkPart.Preferences.Workplane.ShowGrid; }
            set
            {
                // A grid can only be shown while the stored spacing is at least 0.0001. Hiding the
                // grid is always allowed, which is why the GridSpacing setter can set it to false.
                if (value && GridSpacing < .0001) throw new ArgumentException("Grid Spacing is set to Off. Grid cannot be displayed.", "value");
                Globals._WorkPart.Preferences.Workplane.ShowGrid = value;
            }
        }
        #endregion

        #region Move Fastener
        /// <summary>
        /// Called for each cursor motion. It drags the component held in _movingComponent by the
        /// offset from its origin to the cursor and then removes the temporary network and
        /// constraints so none build up between calls.
        /// </summary>
        private static void MotionCallback(double[] positionArray, ref UFUi.MotionCbData mtnCbData, IntPtr clientData)
        {
            var componentPositioner = Globals._WorkPart.ComponentAssembly.Positioner;
            // Clears any network left from the previous callback before building a new one, so
            // each mouse motion starts from a clean positioner.
            componentPositioner.ClearNetwork();
            componentPositioner.BeginMoveComponent();
            var componentNetwork = (ComponentNetwork)componentPositioner.EstablishNetwork();
            componentNetwork.SetMovingGroup(new NXOpen.NXObject[] { _movingComponent });
            componentNetwork.BeginDrag();
            // The offset is the cursor point minus the component origin. For example, cursor
            // (10,5,0) and origin (8,5,0) give a translation of (2,0,0), which lands the origin on
            // the cursor.
            var position = (Position)positionArray - _movingComponent._Origin();
            componentNetwork.DragByTranslation(position);
            componentNetwork.EndDrag();
            componentNetwork.ResetDisplay();
            // The dragged position is applied to the model and solved before the temporary network
            // is deleted.
            componentNetwork.ApplyToModel();
            componentNetwork.Solve();
            componentPositioner.ClearNetwork();
            Snap.NX.NXObject.Wrap(componentNetwork.Tag).Delete();
            componentPositioner.DeleteNonPersistentConstraints();
            componentPositioner.EndMoveComponent();
        }

        /// <summary>
        /// Stores the component in static state because the callback gets IntPtr.Zero as client
        /// data. Access is locked while the screen-position prompt runs. inputChanged is returned,
        /// and AddSingleComponent treats 1 as an accepted placement.
        /// </summary>
        public static int MoveComponentWithMouse(Component component)
        {
            _movingComponent = component;
            Globals.LockUgAccess();
            var positionArray = new double[3];
            Tag motionCallbackTag;
            int inputChanged;
            Globals.TheUFSession.Ui.SpecifyScreenPosition("Move Object", MotionCallback, IntPtr.Zero, positionArray, out motionCallbackTag, out inputChanged);
            Globals.UnlockUgAccess();
            return inputChanged;
        }
        #endregion

        #region Place Fastener
        /// <summary>
        /// Adds the part as a fastener at the given position and lets the user drag it. On an
        /// accepted placement, the subtract attribute and layer are reset from CurrentReferenceSet
        /// and the component is returned. Otherwise the new component is deleted and null is
        /// returned, which ends AddMultipleComponents.
        /// </summary>
        public Snap.NX.Component AddSingleComponent(Snap.NX.Part snapPart, string referenceSet, string subtractAttribute, Position position = default(Position))
        {
            if (snapPart == null || snapPart.NXOpenPart == null) throw new ArgumentNullException("snapPart");
            if (String.IsNullOrEmpty(subtractAttribute)) throw new ArgumentNullException("subtractAttribute");
            if (String.IsNullOrEmpty(referenceSet)) throw new ArgumentNullException("referenceSet");
            if (Session.GetSession().IsBatch) throw new BadImageFormatException(@"You can't run this method when your NX Session is in batch mode.");
            Snap.NX.Component finalComponent = null;

            // AddSingleFastener returns an NXOpen component, which is wrapped as a Snap component
            // through its tag.
            var comp = Snap.NX.Component.Wrap(AddSingleFastener((Part)snapPart, referenceSet, subtractAttribute, position).Tag);
            var result = MoveComponentWithMouse((Component)comp);
            var noError = result == 1;
            if (noError)
            {
                // The subtractAttribute argument only decides the initial layer. After an accepted
                // drag, CurrentReferenceSet replaces it as the attribute and decides the final
                // layer.
                comp.NXOpenComponent.SetInstanceUserAttribute("subtract", -1, CurrentReferenceSet, Update.Option.Later);
                var newLayer = GetFastenerLayer(CurrentReferenceSet);
                if (comp.Layer != newLayer) comp.Layer = newLayer;

                finalComponent = comp;
            }
            else Snap.NX.NXObject.Wrap(comp.NXOpenTag).Delete();
            return finalComponent;
        }

        public void AddRemoveFromBodyReferenceSet()
        {
            //Remove first, and then add in separate groups, because, otherwise, two unique component names causes an error.  It is an edge case, but it did happen.
            if (GetValidFasteners.Any())
            {
                var bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                bodyRefSet.RemoveObjectsFromReferenceSet(GetValidFasteners.ToArray());
            }
            // After everything is removed, layer 99 fasteners are added back. For example, with A
            // on 99 and B on 98, only A ends up in BODY.
            var owningPartInBodyRefsetArray = GetValidFasteners.Where(OwningPartBodyRefset).ToArray();
            if (owningPartInBodyRefsetArray.Any())
            {
                var bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                bodyRefSet.AddObjectsToReferenceSet(owningPartInBodyRefsetArray);
            }
            // Layer 98 and 97 fasteners are removed once more, which leaves them out of BODY even
            // if adding the others put them back.
            var owningPartNotInBody = GetValidFasteners.Where(component => !OwningPartBodyRefset(component)).ToArray();
            if (owningPartNotInBody.Any())
            {
                var bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                bodyRefSet.RemoveObjectsFromReferenceSet(owningPartNotInBody);
            }
        }

        /// <summary>
        /// A fastener belongs in the BODY set exactly when its layer in the owning part is 99.
        /// </summary>
        public bool OwningPartBodyRefset(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            return GetMappedLayer(nxComp) == 99;
        }

        public static int GetMappedLayer(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            return nxComp.DirectOwner.MapComponentFromParent(nxComp).Layer;
        }
        #endregion


        #region Substitute and Select
        /// <summary>
        /// Replaces every valid fastener on layer 99 whose fastener type matches nxPart's type with
        /// nxPart. Relationships are kept, only those occurrences are replaced, and components are
        /// named after the replacement. Updates stay locked during the replace. The lock is
        /// released and the model updated in the finally block, even when nxPart is not a fastener
        /// and the method throws.
        /// </summary>
        public void SubstituteFasteners(Part nxPart)
        {
            if (nxPart == null) throw new ArgumentNullException("nxPart");

            try
            {
                Globals.TheSession.UpdateManager.SetUpdateLock(true);
                if (!nxPart._IsFastener()) throw new ArgumentException("Not a fastener");
                var fastenerType = Fastener.GetFastenerType(nxPart.FullPath);
                // The type comes from nxPart's file path for the new part, and from each existing
                // component for the candidates.
                var fastenerArray = GetValidFasteners.Where(fastener => fastenerType == Fastener.GetFastenerType(fastener)).Where(fastener => fastener.DirectOwner.MapComponentFromParent(fastener).Layer == 99).ToArray();

                if (!fastenerArray.Any())
                {
                    // With no matching fasteners, a message is written to the info window and
                    // nothing is replaced.
                    InfoWindow.WriteLine("There aren't any valid substitutable fasteners of type " + fastenerType + " in the current WorkPart.");
                    return;
                }

                var builder = Globals.TheSession.Parts.Work.AssemblyManager.CreateReplaceComponentBuilder();
                builder.ReplacementPart = nxPart.FullPath;
                builder.MaintainRelationships = true;
                builder.ReplaceAllOccurrences = false;
                builder.ComponentNameType = ReplaceComponentBuilder.ComponentNameOption.AfterTheReplacementPart;
                builder.ComponentsToReplace.Add(fastenerArray.Cast<DisplayableObject>().ToArray());
                builder.Commit();

                builder.Destroy();
            }
            finally
            {
                Globals.TheSession.UpdateManager.SetUpdateLock(false);
                Globals.TheUFSession.Modl.Update();
            }
        }

        /// <summary>
        /// Lets the user pick fasteners in the work part and a reference set they all share, then
        /// passes that name to ChangeReferenceSet as the subtract attribute. Cancelling the
        /// selector throws MemberAccessException, which ends the method silently; other errors are
        /// printed.
        /// </summary>
        public void SelectChangeReferenceSet()
        {
            try
            {
                var fastenerList = Selection.ComponentMultiNXOpen(t => t._IsFastener(), Scope.WorkPart, false, @"Select Fasteners");

                if (fastenerList == null || !fastenerList.Any()) return;

                ObjectSelectorBox objectSelectorBox;
                // When every pick is a socket head cap screw, HANDLING is offered and BODY, GRID
                // and BODY_EDGE are hidden. Dowels get TOOLING instead. A mixed pick shows only
                // the common sets.
                if (fastenerList.TrueForAll(component => Fastener.GetFastenerType(component) == FastenerEnum.Shcs))
                {
                    var tempList = MergeStrings(fastenerList).ToList();
                    tempList.Add("HANDLING");
                    tempList.Remove("BODY");
                    tempList.Remove("GRID");
                    tempList.Remove("BODY_EDGE");
                    objectSelectorBox = new ObjectSelectorBox("Select Reference Set", tempList.ToArray());
                }
                else if (fastenerList.TrueForAll(component => Fastener.GetFastenerType(component) == FastenerEnum.Dowel))
                {
                    var tempList = MergeStrings(fastenerList).ToList();
                    tempList.Add("TOOLING");
                    tempList.Remove("BODY");
                    tempList.Remove("GRID");
                    tempList.Remove("BODY_EDGE");
                    objectSelectorBox = new ObjectSelectorBox("Select Reference Set", tempList.ToArray());
                }
                else
                {
                    var commonRefsetList = MergeStrings(fastenerList);
                    objectSelectorBox = new ObjectSelectorBox("Select Reference Set", commonRefsetList.ToArray());
                }

                objectSelectorBox.Show();
                if (!objectSelectorBox.WasSelected) throw new MemberAccessException("Nothing selected");
                ChangeReferenceSet(objectSelectorBox.Selected, fastenerList.ToArray());
            }
            catch (MemberAccessException) { return; }
            catch (Exception exception) { exception._PrintException(); }
        }

        /// <summary>
        /// Rejects an empty sequence or any null entry with ArgumentOutOfRangeException, then wraps
        /// each component as a Snap component for the overload below.
        /// </summary>
        private static IEnumerable<string> MergeStrings(IEnumerable<Component> nxComponents)
        {
            if (nxComponents == null) throw new ArgumentNullException("nxComponents");
            var componentArray = nxComponents.ToArray();
            if (!componentArray.Any() || componentArray.Any(component => component == null)) throw new ArgumentOutOfRangeException("nxComponents");
            return MergeStrings(componentArray.Select(component => Snap.NX.Component.Wrap(component.Tag)));
        }

        /// <summary>
        /// Returns the reference-set names common to every component's prototype. For example, A
        /// with BODY, CBORE and GRID and B with BODY and CBORE give BODY and CBORE. ToList on each
        /// step stops a deep chain of lazy Intersect calls from building up.
        /// </summary>
        private static IEnumerable<string> MergeStrings(IEnumerable<Snap.NX.Component> snapComponents)
        {
            if (snapComponents == null) throw new ArgumentNullException("snapComponents");
            var snapComponentArray = snapComponents.ToArray();
            if (!snapComponentArray.Any() || snapComponentArray.Any(snapComp => snapComp == null || snapComp.NXOpenComponent == null)) throw new ArgumentOutOfRangeException("snapComponents");
            IEnumerable<string> refSetNameList = snapComponentArray[0].Prototype.NXOpenPart.GetAllReferenceSets().Select(set => set.Name);
            for (var i = 1; i < snapComponentArray.Length; i++)
            {
                var otherReferenceSetNames = snapComponentArray[i].Prototype.NXOpenPart.GetAllReferenceSets().Select(set => set.Name).ToList();
                refSetNameList = refSetNameList.Intersect(otherReferenceSetNames).ToList();
            }
            return refSetNameList;
        }
        #endregion


        #region CreateLinkedBody

        /// <summary>
        /// Links the first solid body of the fastener occurrence into the work part as a WAVE
        /// linked body. The parent type is OtherPart.
        /// </summary>
        public Snap.NX.ExtractFace CreateLinkedBody(Component nxComp)
        {
            if (nxComp == null) throw new ArgumentNullException("nxComp");
            var body = GetCurrentBody((Snap.NX.Component)nxComp);
            return (Snap.NX.ExtractFace)WaveLink.WaveLinkObject(body, ExtractFaceBuilder.ParentPartType.OtherPart);
        }
        #endregion




        #region Instance Members
        #region Register

        /// <summary>
        /// Snapshot written by HalfRegister, read by FullUnregister and cleared by HalfUnregister.
        /// Only one snapshot is held, so a second register before unregister overwrites the first.
        /// </summary>
        private static Part _display, _work;
        private static Component _workComp;
        /// <summary>
        /// Set by MoveComponentWithMouse and read by MotionCallback during the drag.
        /// </summary>
        private static Component _movingComponent;

        /// <summary>
        /// Saves the current parts, then displays the saved work part. Callers must call
        /// FullUnregister afterwards to restore them.
        /// </summary>
        public static void FullRegister()
        {
            HalfRegister();
            Globals._DisplayPart = _work;
        }

        public static void HalfRegister()
        {
            _display = (Part)Snap.Globals.DisplayPart;
            _work = (Part)Snap.Globals.WorkPart;
            _workComp = Globals._WorkComponent;
        }

        /// <summary>
        /// Restores the saved display part. It then restores the work part when no work component
        /// was saved, or the saved work component otherwise, and clears the snapshot.
        /// </summary>
        public static void FullUnregister()
        {
            Globals._DisplayPart = _display;
            //make the previous WorkPart the live Part.
            if (_workComp == null)
            {
                Globals._WorkPart = _work;
            }
            else Globals._WorkComponent = _workComp;
            HalfUnregister();
        }

        public static void HalfUnregister()
        {
            _display = null;
            _work = null;
            _workComp = null;
        }
        #endregion


        /// <summary>
        /// Moves the display part's WCS onto the dynamic block of the work part. When the work part
        /// is displayed, the block's origin and orientation are used as they are.
        /// </summary>
        public static void SetWcsToWorkPart()
        {
            var block = Globals._WorkPart._DynamicBlock();

            Position wcsOrigin;
            Orientation wcsOrientation;

            if (Globals._WorkPart.Tag == Globals._DisplayPart.Tag)
            {
                wcsOrigin = block._Origin();
                wcsOrientation = block._Orientation();
            }
            else
            {
                // In a subassembly, the origin is mapped to absolute. For the orientation, a
                // temporary coordinate system is created and the matching occurrence is found in
                // the work component, so its orientation includes the component's transform.
                wcsOrigin = MapWorkToAbsolute(block._Origin());
                var displaceCsys = Snap.Create.CoordinateSystem(wcsOrigin, block._Orientation());
                Tag tempCoordinateSystemTag;
                var nxObject = Globals._WorkComponent.FindOccurrence((NXOpen.CoordinateSystem)displaceCsys);
                CartesianCoordinateSystem nxCsys;
                // A plain Exception is thrown when the found occurrence is not a Cartesian
                // coordinate system.
                if ((nxCsys = nxObject as CartesianCoordinateSystem) == null) throw new Exception();
                tempCoordinateSystemTag = nxCsys.Tag;
                wcsOrientation = (Orientation)nxCsys.Orientation.Element;
                // Deletes the object found through FindOccurrence once its orientation has been
                // read.
                Snap.NX.NXObject.Wrap(tempCoordinateSystemTag).Delete();
            }

            Globals._DisplayPart.WCS.SetOriginAndMatrix((Point3d)wcsOrigin, (Matrix3x3)wcsOrientation);
        }

        public static NXOpen.Body GetCurrentBody(Snap.NX.Component snapComponent)
        {
            if (snapComponent == null || snapComponent.NXOpenComponent == null) throw new ArgumentNullException("snapComponent");
            // The occurrence's entities are cycled until the first solid body. Null is returned if
            // there is none.
            const int type = UFConstants.UF_solid_type;
            const int subType = UFConstants.UF_solid_body_subtype;
            Tag bodyTag;
            var entityTag = Tag.Null;
            do
            {
                // Each returned tag is passed back as the next starting point, starting from
                // Tag.Null. A Null result means the cycle has ended.
                bodyTag = Globals.TheUFSession.Assem.CycleEntsInPartOcc(snapComponent.NXOpenTag, entityTag);
                if (bodyTag != Tag.Null)
                {
                    int tempType;
                    int tempSubType;
                    Globals.TheUFSession.Obj.AskTypeAndSubtype(bodyTag, out tempType, out tempSubType);
                    if (tempType == type && tempSubType == subType) return (NXOpen.Body)Snap.NX.Body.Wrap(bodyTag);
                }
                entityTag = bodyTag;
            } while (bodyTag != Tag.Null);
            return null;
        }
        #endregion


        #region Map
        /// <summary>
        /// Delegates to Snap's mapping of a vector between two coordinate systems.
        /// </summary>
        public static Vector MapCsysToCsys(Vector vector, Snap.NX.CoordinateSystem inputCsys, Snap.NX.CoordinateSystem outputCsys)
        {
            return Snap.NX.CoordinateSystem.MapCsysToCsys(vector, inputCsys, outputCsys);
        }
        public static Position MapCsysToCsys(Position position, Snap.NX.CoordinateSystem inputCsys, Snap.NX.CoordinateSystem outputCsys)
        {
            return Snap.NX.CoordinateSystem.MapCsysToCsys(position, inputCsys, outputCsys);
        }
        /// <summary>
        /// Only the X and Y rows of the matrix are mapped. The result is built from those two
        /// mapped vectors; the Z row is not used.
        /// </summary>
        public static Orientation MapCsysToCsys(Orientation orientation, Snap.NX.CoordinateSystem inputCsys, Snap.NX.CoordinateSystem outputCsys)
        {
            var element = orientation.Element;
            var v1 = new Vector(element.Xx, element.Xy, element.Xz);
            var v2 = new Vector(element.Yx, element.Yy, element.Yz);
            var v1Mapped = MapCsysToCsys(v1, inputCsys, outputCsys);
            var v2Mapped = MapCsysToCsys(v2, inputCsys, outputCsys);
            return new Orientation(v1Mapped, v2Mapped);
        }
        #endregion



        #region Change Refset
        /// <summary>
        /// Sets each fastener's subtract attribute and layer. For linked fasteners it also applies
        /// the subtraction set, re-points the linked body at the fastener's first solid body, then
        /// sets the final reference set and BODY membership. Each fastener's errors are printed and
        /// the loop continues. A subassembly work part is displayed and later restored through
        /// FullRegister and FullUnregister.
        /// </summary>
        public void ChangeReferenceSet(String subtractAttribute, params Component[] fastenerArray)
        {
            if (fastenerArray == null) throw new ArgumentNullException("fastenerArray");
            if (!fastenerArray.Any()) throw new ArgumentOutOfRangeException("fastenerArray");
            if (!fastenerArray.All(t => t._IsFastener())) throw new ArgumentException("All instances in array must be fasteners.", "fastenerArray");
            var changedDisplayPart = false;
            if (Globals._WorkPart.Tag != Globals._DisplayPart.Tag)
            {
                FullRegister();
                //we do this so that when subtractions are created automatically, the Body RefSet of the WorkPart will update.
                Globals._DisplayPart = Globals._WorkPart;
                changedDisplayPart = true;
            }
            foreach (var fastener in fastenerArray)
            {
                try
                {
                    // Each selected fastener is looked up by journal identifier among the work
                    // part's own children, so the edits apply to that child.
                    var assemblyChild = Globals._WorkPart.ComponentAssembly.RootComponent.FindObject(fastener.JournalIdentifier) as Component;
                    if (assemblyChild == null) throw new Exception("Couldn't find fastener");
                    assemblyChild.SetInstanceUserAttribute("subtract", -1, subtractAttribute, Update.Option.Later);
                    var layer = MainFormAddFasteners.GetLayer(assemblyChild, subtractAttribute);
                    if (assemblyChild.Layer != layer) Snap.NX.Component.Wrap(assemblyChild.Tag).Layer = layer;
                    ExtractFace extractFace;
                    // A fastener with no linked body only gets its attribute and layer changed;
                    // the rest of the loop is skipped for it.
                    if (!AddFast.TryGetExtractFace(assemblyChild, out extractFace))
                    {
                        continue;
                    }
                    var subtractionSetName = MainFormAddFasteners.GetSubtractionSet(assemblyChild, subtractAttribute);
                    // The subtraction set is applied before the linked body's collector is
                    // rebuilt, so the link is re-made while the fastener shows that set.
                    assemblyChild.DirectOwner.ReplaceReferenceSet(assemblyChild, subtractionSetName);

                    var builder = Snap.NX.ExtractFace.Wrap(extractFace.Tag).ExtractFaceBuilder;
                    var tempBody = GetCurrentBody((Snap.NX.Component)assemblyChild); //The first solid body in the component.
                    var tempBodyRule = Globals._WorkPart.ScRuleFactory.CreateRuleBodyDumb(new[] { tempBody });
                    SelectionIntentRule[] ruleArray = { tempBodyRule };

                    // The body collector's rules are replaced with a single dumb body rule, and
                    // Commit rebuilds the link on that body.
                    builder.ExtractBodyCollector.ReplaceRules(ruleArray, true);
                    builder.Commit();
                    builder.Destroy();
                    var bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                    // The fastener is always removed from BODY first. It is added back below only
                    // when its new reference set is BODY.
                    bodyRefSet.RemoveObjectsFromReferenceSet(new NXOpen.NXObject[] { assemblyChild });

                    var referenceSetName = MainFormAddFasteners.GetReferenceSet(assemblyChild, subtractAttribute);
                    assemblyChild._ReferenceSet(referenceSetName);

                    if (referenceSetName == "BODY")
                    {
                        bodyRefSet = Globals._WorkPart._FindReferenceSet("BODY");
                        bodyRefSet.AddObjectsToReferenceSet(new NXOpen.NXObject[] { assemblyChild });
                    }
                }
                catch (Exception exception) { exception._PrintException(); }
            }
            // Undoes FullRegister only when the display part was changed at the start.
            if (changedDisplayPart) FullUnregister();
        }
        #endregion
    }
}
