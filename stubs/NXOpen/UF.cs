// Stand-in for the host CAD system's API (namespace NXOpen.UF): the UF session's functions over
// the same in-memory session. A person's picks and screen positions come from NXOpen.Answers.
// Written only from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.Utilities;
using Snap;

namespace NXOpen.UF
{
    public static class UFConstants
    {
        public const int UF_component_type = 63;
        public const int UF_solid_type = 70;
        public const int UF_all_subtype = 0;
        public const int UF_solid_body_subtype = 0;
        public const int UF_reference_set_type = 64;
        public const int UF_UI_SEL_FEATURE_ANY_EDGE = 2;
        public const int UF_UI_SEL_REJECT = 0;
        public const int UF_UI_SEL_ACCEPT = 1;
        public const int UF_UI_SEL_SUCCESS = 1;
        public const int UF_UI_FROM_CUSTOM = 1;
        public const int UF_DISP_SUPPRESS_DISPLAY = 0;
        public const int UF_CSYS_ROOT_COORDS = 1;
        public const int UF_CSYS_WORK_COORDS = 2;
        public const int UF_CSYS_ROOT_WCS_COORDS = 3;
    }

    public class UFSession
    {
        private static readonly UFSession TheUFSession = new UFSession();

        public static UFSession GetUFSession() => TheUFSession;

        public UFUi Ui { get; } = new UFUi();
        public UFPart Part { get; } = new UFPart();
        public UFObj Obj { get; } = new UFObj();
        public UFDisp Disp { get; } = new UFDisp();
        public UFModl Modl { get; } = new UFModl();
        public UFAssem Assem { get; } = new UFAssem();
        public UFCsys Csys { get; } = new UFCsys();
        public UFSo So { get; } = new UFSo();
        public UFWave Wave { get; } = new UFWave();
        public UFVec3 Vec3 { get; } = new UFVec3();
        public UFCurve CurveLineArc { get; } = new UFCurve();
        public UFDraw Draw { get; } = new UFDraw();
        public UFPs Ps { get; } = new UFPs();
        public UFClone Clone { get; } = new UFClone();
        public UFView View { get; } = new UFView();

        internal static T Get<T>(Tag tag) where T : class => NXObjectManager.Get(tag) as T;
    }

    /// <summary>The assembly context of a link: where the linked component stands.</summary>
    [Serializable]
    internal class Xform : NXObject
    {
        internal Xform(Component component) => Component = component;

        internal Component Component { get; }
    }

    public class UFUi
    {
        [Serializable]
        public struct Mask
        {
            public int object_type;
            public int object_subtype;
            public int solid_type;
        }

        public enum SelMaskAction { SelMaskClearAndEnableSpecific, SelMaskEnableSpecific, SelMaskDisableSpecific, SelMaskAllAndDisableSpecific }

        [Serializable]
        public struct MotionCbData { }

        public delegate int SelInitFnT(IntPtr select, IntPtr userData);

        public delegate int SelFilterFnT(Tag _object, int[] type, IntPtr userData, IntPtr select);

        public delegate int SelCbFnT(int numSelected, Tag[] selectedObjects, int numDeselected, Tag[] deselectedObjects, IntPtr userData, IntPtr select);

        public delegate void MotionFnT(double[] screenPosition, ref MotionCbData motionCbData, IntPtr clientData);

        /// <summary>What a selection dialog lets through, held while it runs.</summary>
        private class Selection
        {
            internal readonly List<Mask> Masks = new List<Mask>();
            internal readonly List<Tag> Selected = new List<Tag>();
            internal bool MaskAll = true;
            internal SelFilterFnT Filter;
            internal SelCbFnT Callback;
            internal IntPtr UserData;

            internal static Selection Of(IntPtr select) => (Selection)GCHandle.FromIntPtr(select).Target;

            internal bool Allows(NXObject o, IntPtr select)
            {
                if (!MaskAll && !Masks.Any(m => Matches(m, o))) return false;
                return Filter == null || Filter(o.Tag, new int[0], UserData, select) == UFConstants.UF_UI_SEL_ACCEPT;
            }

            private static bool Matches(Mask mask, NXObject o)
            {
                switch (o)
                {
                    case Component _: return mask.object_type == UFConstants.UF_component_type;
                    case Face _: return mask.object_type == 71;
                    case Edge _: return mask.object_type == UFConstants.UF_solid_type && mask.solid_type == UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;
                    case Body _: return mask.object_type == UFConstants.UF_solid_type && mask.solid_type != UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;
                    default: return false;
                }
            }
        }

        /// <summary>Prompts print to standard output.</summary>
        public void SetPrompt(string prompt) => Console.WriteLine(prompt);

        public void IsListingWindowOpen(out bool isOpen) => isOpen = Session.GetSession().ListingWindow.IsOpen;

        public void OpenListingWindow() => Session.GetSession().ListingWindow.Open();

        /// <summary>There is no interactive session to lock out here.</summary>
        public void LockUgAccess(int from) { }

        public void UnlockUgAccess(int from) { }

        public void SetSelMask(IntPtr select, SelMaskAction action, int count, Mask[] masks)
        {
            Selection selection = Selection.Of(select);
            if (action == SelMaskAction.SelMaskClearAndEnableSpecific)
            {
                selection.Masks.Clear();
                selection.MaskAll = false;
            }
            selection.Masks.AddRange(masks.Take(count));
        }

        public void SetSelProcs(IntPtr select, SelFilterFnT filter, SelCbFnT callback, IntPtr userData)
        {
            Selection selection = Selection.Of(select);
            selection.Filter = filter;
            selection.Callback = callback;
            selection.UserData = userData;
        }

        public void AddToSelList(IntPtr select, int count, Tag[] objects, bool highlight) => Selection.Of(select).Selected.AddRange(objects.Take(count));

        public void RemoveFromSelList(IntPtr select, int count, Tag[] objects, bool unhighlight) => Selection.Of(select).Selected.RemoveAll(objects.Take(count).Contains);

        public void IsObjectInSelList(IntPtr select, Tag tag, out bool isInList) => isInList = Selection.Of(select).Selected.Contains(tag);

        /// <summary>One object at a time is described here: single selection.</summary>
        public void AskSelDescriptor(IntPtr select, out int descriptor) => descriptor = 0;

        /// <summary>
        /// Runs the dialog's init procedure, then takes picks from NXOpen.Answers until one passes
        /// the mask and filter (7, object selected), a Snap.UI.Response is given, or none is left (3, Cancel).
        /// </summary>
        public void SelectWithSingleDialog(string cue, string title, int scope, SelInitFnT init, IntPtr userData, out int response, out Tag selected, double[] viewPoint, out Tag view)
        {
            Console.WriteLine(cue);
            view = Tag.Null;
            selected = Tag.Null;
            var selection = new Selection();
            GCHandle handle = GCHandle.Alloc(selection);
            try
            {
                IntPtr select = GCHandle.ToIntPtr(handle);
                if (init != null && init(select, userData) == 0)
                {
                    response = 3;
                    return;
                }
                while (true)
                {
                    object answer = Answers.Next();
                    if (answer is Snap.UI.Response given)
                    {
                        response = given == Snap.UI.Response.Back ? 4 : 3;
                        return;
                    }
                    if (!(answer is NXObject pick))
                    {
                        response = 3;
                        return;
                    }
                    if (!selection.Allows(pick, select)) continue;
                    selected = pick.Tag;
                    selection.Callback?.Invoke(1, new[] { pick.Tag }, 0, new Tag[0], userData, select);
                    response = 7;
                    return;
                }
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>As the single dialog, but every pick of one answer (an object or an array) that passes is taken (2, OK).</summary>
        public void SelectWithClassDialog(string cue, string title, int scope, SelInitFnT init, IntPtr userData, out int response, out int count, out Tag[] selected)
        {
            Console.WriteLine(cue);
            var selection = new Selection();
            GCHandle handle = GCHandle.Alloc(selection);
            try
            {
                IntPtr select = GCHandle.ToIntPtr(handle);
                init?.Invoke(select, userData);
                object answer = Answers.Next();
                NXObject[] picks = (answer as IEnumerable<NXObject> ?? new[] { answer as NXObject }).Where(o => o != null && selection.Allows(o, select)).ToArray();
                selected = picks.Select(o => o.Tag).ToArray();
                count = selected.Length;
                response = count == 0 ? 3 : 2;
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// The screen position comes from NXOpen.Answers as a Snap.Position (1, picked; the motion
        /// callback sees it once), a Snap.UI.Response (4 Back, 3 Cancel), or nothing (3, Cancel).
        /// </summary>
        public void SpecifyScreenPosition(string message, MotionFnT motion, IntPtr clientData, double[] screenPosition, out Tag view, out int response)
        {
            Console.WriteLine(message);
            view = Tag.Null;
            object answer = Answers.Next();
            if (answer is Position position)
            {
                position.Array.CopyTo(screenPosition, 0);
                var data = new MotionCbData();
                motion?.Invoke(position.Array, ref data, clientData);
                response = 1;
                return;
            }
            response = answer is Snap.UI.Response given && given == Snap.UI.Response.Back ? 4 : 3;
        }
    }

    public class UFPart
    {
        /// <summary>1 when a part of that full path or leaf name is loaded, else 0.</summary>
        public int IsLoaded(string partName) => Session.GetSession().Parts.FindObject(partName) == null ? 0 : 1;

        /// <summary>
        /// Units 1 for millimetres, 2 for inches. The new part becomes the display and work part; a
        /// path already loaded is refused.
        /// </summary>
        public void New(string partPath, int units, out Tag partTag)
        {
            PartCollection parts = Session.GetSession().Parts;
            if (parts.FindByPath(partPath) != null) throw NXException.Create(-4);
            NXOpen.Part part = parts.Add(new NXOpen.Part(partPath, units == 1 ? BasePart.Units.Millimeters : BasePart.Units.Inches));
            parts.SetDisplay(part, false, false, out PartLoadStatus _);
            partTag = part.Tag;
        }

        public bool IsModified(Tag part) => UFSession.Get<BasePart>(part).IsModified;
    }

    public class UFObj
    {
        /// <summary>Solid bodies, faces and edges are of the solid type (subtypes 0, 2 and 3); components of the component type.</summary>
        public void AskTypeAndSubtype(Tag nxObject, out int type, out int subtype)
        {
            object o = NXObjectManager.Get(nxObject);
            type = o is Body || o is Face || o is Edge ? UFConstants.UF_solid_type : o is Component ? UFConstants.UF_component_type : 0;
            subtype = o is Face ? 2 : o is Edge ? 3 : 0;
        }

        [Serializable]
        public struct DispProps
        {
            public bool highlight_status;
            public int color;
            public int layer;
            public int blank_status;
        }

        public void AskDisplayProperties(Tag tag, out DispProps properties)
        {
            var o = UFSession.Get<DisplayableObject>(tag);
            properties = new DispProps { highlight_status = o.IsHighlighted, color = o.Color, layer = o.Layer, blank_status = o.IsBlanked ? 1 : 0 };
        }

        public void DeleteObject(Tag tag) => NXObjectManager.Delete(tag);

        /// <summary>3 for a live object, 0 for a deleted one.</summary>
        public int AskStatus(Tag tag) => NXObjectManager.IsAlive(tag) ? 3 : 0;

        public void AskName(Tag tag, out string name) => name = UFSession.Get<NXObject>(tag).Name;

        /// <summary>The object of the type after the given one in the part (the first after Tag.Null); Tag.Null after the last.</summary>
        public void CycleObjsInPart(Tag part, int type, ref Tag nxObject)
        {
            Tag[] tags = UFSession.Get<BasePart>(part).Objects.Where(o => type == UFConstants.UF_reference_set_type && o is ReferenceSet).Select(o => o.Tag).ToArray();
            int index = Array.IndexOf(tags, nxObject);
            nxObject = index + 1 < tags.Length ? tags[index + 1] : Tag.Null;
        }

        public void AskTranslucency(Tag tag, out int translucency) => translucency = UFSession.Get<DisplayableObject>(tag).Translucency;

        public void SetTranslucency(Tag tag, int translucency) => UFSession.Get<DisplayableObject>(tag).Translucency = translucency;
    }

    public class UFDisp
    {
        private int _display = 1;

        /// <summary>Display only: the flag is kept and nothing is drawn.</summary>
        public void SetDisplay(int display) => _display = display;

        public void AskDisplay(out int display) => display = _display;
    }

    public class UFModl
    {
        /// <summary>Features are made with their results at once, so there is nothing to update.</summary>
        public void Update() { }

        /// <summary>A feature group of that name holding the features, in the part of the first.</summary>
        public void CreateSetOfFeature(string name, Tag[] features, int count, int hide, out Tag set)
        {
            var members = features.Take(count).Select(UFSession.Get<Features.Feature>).ToArray();
            var group = new Features.FeatureGroup();
            group.SetName(name);
            group.AddMembersWithRelocation(members, false, false);
            set = members[0].OwningPart.Features.Add(group).Tag;
        }

        /// <summary>A curve along the edge (as placed), in the part that holds the edge.</summary>
        public void CreateCurveFromEdge(Tag edge, out Tag curve)
        {
            var nxEdge = UFSession.Get<Edge>(edge);
            curve = nxEdge.OwningPart.Add(nxEdge.Shape).Tag;
        }

        /// <summary>The block's length, width and height as "name=value".</summary>
        public void AskBlockParms(Tag block, int editFlag, out string[] sizes)
        {
            var builder = (BlockFeatureBuilder)UFSession.Get<Block>(block).Spec;
            sizes = new[] { builder.Length, builder.Width, builder.Height }
                .Select((e, i) => $"p{i}={e.Value.ToString(CultureInfo.InvariantCulture)}").ToArray();
        }

        public void AskBodyFeats(Tag body, out Tag[] features) => features = UFSession.Get<Body>(body).GetFeatures().Select(f => f.Tag).ToArray();

        public void AskFaceFeats(Tag face, out Tag[] features) => features = UFSession.Get<Face>(face).GetBody().GetFeatures().Select(f => f.Tag).ToArray();

        /// <summary>1 when the curve ends where it starts, else 0.</summary>
        public int AskCurveClosed(Tag curve)
        {
            var nxCurve = UFSession.Get<Curve>(curve);
            return Vector.Norm(nxCurve.End - nxCurve.Start) < 1e-6 ? 1 : 0;
        }

        public void AskDatumCsysComponents(Tag datumCsys, out Tag csys, out Tag origin, out Tag[] axes, out Tag[] planes)
        {
            var feature = UFSession.Get<DatumCsys>(datumCsys);
            csys = feature.Csys.Tag;
            origin = feature.Origin.Tag;
            axes = feature.Axes.Select(a => a.Tag).ToArray();
            planes = feature.Planes.Select(p => p.Tag).ToArray();
        }

        /// <summary>
        /// Compares the boxes around the bodies' corners: 1 when they overlap, 3 when they only
        /// touch, 2 when they are apart.
        /// </summary>
        public void CheckInterference(Tag target, int numberOfTools, Tag[] tools, int[] results)
        {
            Snap.Geom.Box3d a = Snap.Geom.Box3d.Of(UFSession.Get<Body>(target).Corners);
            for (int i = 0; i < numberOfTools; i++)
            {
                Snap.Geom.Box3d b = Snap.Geom.Box3d.Of(UFSession.Get<Body>(tools[i]).Corners);
                double[] gaps = { Math.Min(a.MaxX, b.MaxX) - Math.Max(a.MinX, b.MinX), Math.Min(a.MaxY, b.MaxY) - Math.Max(a.MinY, b.MinY), Math.Min(a.MaxZ, b.MaxZ) - Math.Max(a.MinZ, b.MinZ) };
                results[i] = gaps.Any(g => g < -1e-9) ? 2 : gaps.Any(g => g <= 1e-9) ? 3 : 1;
            }
        }
    }

    public class UFAssem
    {
        private readonly Dictionary<IntPtr, Tuple<Part, Component>> _contexts = new Dictionary<IntPtr, Tuple<Part, Component>>();
        private int _lastContext;

        /// <summary>An immediate child of the work part (or of the work component).</summary>
        public void OccIsInWorkPart(Tag component, out bool isInWorkPart)
        {
            Component occurrence = UFSession.Get<Component>(component);
            PartCollection parts = Session.GetSession().Parts;
            isInWorkPart = occurrence.Parent != null && (parts.WorkComponent != null ? occurrence.Parent == parts.WorkComponent : occurrence.Parent.Parent == null && occurrence.OwningPart == parts.Work);
        }

        /// <summary>The object after the previous one (the first after Tag.Null) of those the occurrence's reference set shows; Tag.Null after the last.</summary>
        public Tag CycleEntsInPartOcc(Tag partOccurrence, Tag previous)
        {
            List<NXObject> members = UFSession.Get<Component>(partOccurrence).Members().ToList();
            int next = previous == Tag.Null ? 0 : members.FindIndex(m => m.Tag == previous) + 1;
            return next < members.Count ? members[next].Tag : Tag.Null;
        }

        /// <summary>The component of the parent's part that the occurrence stands for.</summary>
        public Tag AskInstOfPartOcc(Tag component) => UFSession.Get<Component>(component).Instance.Tag;

        public void AskOccsOfPart(Tag assemblyPart, Tag part, out Tag[] occurrences)
        {
            Component root = UFSession.Get<BasePart>(assemblyPart).ComponentAssembly.RootComponent;
            occurrences = root == null ? new Tag[0] : root.GetDescendants().Where(c => c.Prototype == NXObjectManager.Get(part)).Select(c => c.Tag).ToArray();
        }

        /// <summary>The file of the part of the component of the parent's part.</summary>
        public void AskPartNameOfChild(Tag instance, out string partName) => partName = UFSession.Get<Component>(instance).PartPath;

        public void ReplaceRefset(int count, Tag[] components, string referenceSet)
        {
            foreach (Tag component in components.Take(count)) UFSession.Get<Component>(component).ReferenceSet = referenceSet;
        }

        public void AskPartOccSuppressState(Tag component, out bool suppressed, out bool embossed)
        {
            suppressed = UFSession.Get<Component>(component).IsSuppressed;
            embossed = false;
        }

        /// <summary>The reference sets of its part that hold the object (for an occurrence, the object it stands for).</summary>
        public void AskRefSets(Tag nxObject, out int count, out Tag[] referenceSets)
        {
            var o = UFSession.Get<NXObject>(nxObject);
            NXObject member = o is Component component ? component.Instance : (NXObject)o.Prototype;
            referenceSets = member.OwningPart.GetAllReferenceSets().Where(r => r.Members.Contains(member)).Select(r => r.Tag).ToArray();
            count = referenceSets.Length;
        }

        public void SetWorkPartContextQuietly(Tag part, out IntPtr context)
        {
            PartCollection parts = Session.GetSession().Parts;
            context = (IntPtr)(++_lastContext);
            _contexts[context] = Tuple.Create(parts.Work, parts.WorkComponent);
            parts.SetWork(UFSession.Get<Part>(part));
        }

        public void RestoreWorkPartContextQuietly(ref IntPtr context)
        {
            PartCollection parts = Session.GetSession().Parts;
            Tuple<Part, Component> saved = _contexts[context];
            _contexts.Remove(context);
            if (saved.Item2 != null) parts.SetWorkComponent(saved.Item2, out PartLoadStatus _);
            else parts.SetWork(saved.Item1);
        }
    }

    public class UFCsys
    {
        public void AskMatrixOfObject(Tag nxObject, out Tag matrix)
        {
            switch (NXObjectManager.Get(nxObject))
            {
                case CoordinateSystem csys: matrix = csys.Orientation.Tag; break;
                case Conic conic: matrix = conic.Matrix.Tag; break;
                default: matrix = Tag.Null; break;
            }
        }

        public void CreateCsys(double[] origin, Tag matrix, out Tag csys) =>
            csys = Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(new Position(origin), UFSession.Get<NXMatrix>(matrix), false).Tag;

        public void CreateTempCsys(double[] origin, Tag matrix, out Tag csys) =>
            csys = Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(new Position(origin), UFSession.Get<NXMatrix>(matrix), true).Tag;

        /// <summary>Maps between absolute coordinates, those of the display part's WCS and those of the work part.</summary>
        public void MapPoint(int inputCsys, double[] input, int outputCsys, double[] output)
        {
            Position absolute = ToAbsolute(inputCsys).Apply(new Position(input));
            ToAbsolute(outputCsys).Inverse().Apply(absolute).Array.CopyTo(output, 0);
        }

        private static Snap.Geom.Transform ToAbsolute(int csys)
        {
            PartCollection parts = Session.GetSession().Parts;
            switch (csys)
            {
                case UFConstants.UF_CSYS_ROOT_WCS_COORDS: return Snap.Geom.Transform.FromCsys(parts.Display.WCS.Origin, parts.Display.WCS.Matrix);
                case UFConstants.UF_CSYS_WORK_COORDS: return parts.WorkComponent?.Placement ?? Snap.Geom.Transform.Identity;
                default: return Snap.Geom.Transform.Identity;
            }
        }
    }

    public class UFSo
    {
        public void CreateXformAssyCtxt(Tag nxObject, Tag component, Tag unused, out Tag xform) =>
            xform = Session.GetSession().Parts.Work.Add(new Xform(UFSession.Get<Component>(component))).Tag;

        public void AskPointOfXform(Tag xform, double[] point)
        {
            UFSession.Get<Xform>(xform).Component.GetPosition(out Point3d origin, out Matrix3x3 _);
            ((Position)origin).Array.CopyTo(point, 0);
        }

        /// <summary>The linked component as seen under the given occurrence (or the root of a part given): itself under its own root, else its occurrence there.</summary>
        public void AskAssyCtxtPartOcc(Tag xform, Tag partOccurrence, out Tag component)
        {
            Component linked = UFSession.Get<Xform>(xform).Component;
            var under = UFSession.Get<Component>(partOccurrence) ?? UFSession.Get<BasePart>(partOccurrence).ComponentAssembly.RootComponent;
            if (under.Parent == null && linked.OwningPart == under.OwningPart) component = linked.Tag;
            else if (under.Prototype == linked.OwningPart) component = under.FindOccurrence(linked).Tag;
            else component = Tag.Null;
        }
    }

    public class UFWave
    {
        [Serializable]
        public struct LinkedFeatureInfo
        {
            public string source_part_name;
        }

        public void AskLinkXform(Tag linkedFeature, out Tag xform) => xform = UFSession.Get<ExtractFace>(linkedFeature).Xform?.Tag ?? Tag.Null;

        /// <summary>The body the link copies, in its own part.</summary>
        public void AskLinkedFeatureGeom(Tag linkedFeature, out Tag geometry) =>
            geometry = UFSession.Get<ExtractFace>(linkedFeature).Sources.Select(b => ((NXObject)b.Prototype).Tag).DefaultIfEmpty(Tag.Null).First();

        /// <summary>The part of the linked feature's source (given the feature or the geometry it links).</summary>
        public void AskLinkedFeatureInfo(Tag linkedFeature, out LinkedFeatureInfo info)
        {
            NXObject o = UFSession.Get<NXObject>(linkedFeature);
            if (o is ExtractFace extractFace) o = (NXObject)extractFace.Sources.First().Prototype;
            info = new LinkedFeatureInfo { source_part_name = o.OwningPart.Leaf };
        }

        public void IsLinkBroken(Tag linkedFeature, out bool broken) => broken = !((ExtractFaceBuilder)UFSession.Get<ExtractFace>(linkedFeature).Spec).Associative;

        /// <summary>A linked body in the work part copying the body occurrence.</summary>
        public void CreateLinkedBody(Tag prototypeBody, Tag xform, Tag bodyOccurrence, bool updateFlag, out Tag linkedFeature)
        {
            ExtractFaceBuilder builder = Session.GetSession().Parts.Work.Features.CreateExtractFaceBuilder(null);
            builder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;
            builder.Type = ExtractFaceBuilder.ExtractType.Body;
            builder.ExtractBodyCollector.ReplaceRules(new SelectionIntentRule[] { new BodyDumbRule(new[] { UFSession.Get<Body>(bodyOccurrence) }, true) }, false);
            linkedFeature = builder.Commit().Tag;
            builder.Destroy();
        }
    }

    public class UFVec3
    {
        /// <summary>1 when the vectors lie along one line (either way), within the tolerance, else 0.</summary>
        public void IsParallel(double[] vector1, double[] vector2, double tolerance, out int isParallel)
        {
            Vector u = new Vector(vector1).Unitize(), v = new Vector(vector2).Unitize();
            isParallel = Vector.Norm(Vector.Cross(u, v)) <= tolerance ? 1 : 0;
        }
    }

    public class UFCurve
    {
        /// <summary>0 when the lines have the same ends (either way round), else 1.</summary>
        public int IsLineEqual(Tag line1, Tag line2) => SameEnds(UFSession.Get<Curve>(line1), UFSession.Get<Curve>(line2)) ? 0 : 1;

        /// <summary>0 when the arcs have the same centre, radius and ends, else 1.</summary>
        public int IsArcEqual(Tag arc1, Tag arc2)
        {
            Arc a = UFSession.Get<Arc>(arc1), b = UFSession.Get<Arc>(arc2);
            return SameEnds(a, b) && Vector.Norm((Position)a.CenterPoint - b.CenterPoint) < 1e-6 && Math.Abs(a.Radius - b.Radius) < 1e-6 ? 0 : 1;
        }

        private static bool SameEnds(Curve a, Curve b) =>
            (Vector.Norm(a.Start - b.Start) < 1e-6 && Vector.Norm(a.End - b.End) < 1e-6) || (Vector.Norm(a.Start - b.End) < 1e-6 && Vector.Norm(a.End - b.Start) < 1e-6);
    }

    /// <summary>Drawing views are not kept here, so none is ever out of date.</summary>
    public class UFDraw
    {
        public void IsObjectOutOfDate(Tag nxObject, out bool outOfDate) => outOfDate = false;

        public void UpdOutOfDateViews(Tag drawing) { }
    }

    /// <summary>There is no Parasolid kernel: the export writes the bodies' faces and edges as text.</summary>
    public class UFPs
    {
        public void ExportData(Tag[] bodies, string file) =>
            File.WriteAllLines(file, bodies.Select(UFSession.Get<Body>).Select(b => $"body {b.Tag}: {b.GetFaces().Length} faces, {b.GetEdges().Length} edges"));
    }

    /// <summary>
    /// Copies the parts added, each to the name given, with their components of parts that are
    /// copied too pointing at the copies. The copies are written, not opened.
    /// </summary>
    public class UFClone
    {
        public enum OperationClass { CloneOperation, EditOperation }

        public enum NamingTechnique { DefaultNaming, UserName, Translate }

        public struct NamingFailures { }

        private readonly Dictionary<string, string> _names = new Dictionary<string, string>();

        public void Initialise(OperationClass operation) => _names.Clear();

        public void Terminate() => _names.Clear();

        public void SetDefNaming(NamingTechnique technique) { }

        public void AddPart(string part) => _names[PartCollection.HostPath(part)] = null;

        public void SetNaming(string part, NamingTechnique technique, string newName) => _names[PartCollection.HostPath(part)] = newName;

        public void InitNamingFailures(out NamingFailures failures) => failures = new NamingFailures();

        public void PerformClone(ref NamingFailures failures)
        {
            PartCollection parts = Session.GetSession().Parts;
            foreach (KeyValuePair<string, string> name in _names.Where(n => n.Value != null))
            {
                BasePart part = parts.FindObject(name.Key) ?? BasePart.ReadFrom(name.Key);
                Component[] components = part.OfType<Component>().Where(c => _names.TryGetValue(c.PartPath, out string copy) && copy != null).ToArray();
                string[] saved = components.Select(c => c.PartPath).ToArray();
                foreach (Component component in components) component.PartPath = PartCollection.HostPath(_names[component.PartPath]);
                part.WriteTo(name.Value);
                for (int i = 0; i < components.Length; i++) components[i].PartPath = saved[i];
            }
        }
    }

    public class UFView
    {
        /// <summary>Display only: the view is turned to the coordinate system; nothing is drawn here.</summary>
        public void SetViewMatrix(string viewName, int code, Tag csys, double[] matrix) { }

        /// <summary>Objects here belong to the model, in no one view: status 0 and no view name.</summary>
        public void AskViewDependentStatus(Tag nxObject, out int status, out string viewName)
        {
            status = 0;
            viewName = "";
        }
    }
}
