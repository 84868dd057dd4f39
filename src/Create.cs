/*
 * Wraps NX Open builders, rule factories and the component positioner in one-call helpers for
 * features, selection rules and collectors, assembly constraints, coordinate systems, new parts
 * and mirrored copies. Feature helpers share one shape: get a builder from the part, set its
 * values (sizes mostly as expression strings), commit, then release the builder through a
 * Destroyer or a finally block. Rule helpers call the part's rule factory, and collector helpers
 * put such rules into a new collector for a builder to use. Constraint helpers clear the
 * positioner network, open a constraint session, add references, solve and close it; mirror
 * helpers build a reflection transform from a plane.
 */
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using Snap;
using Snap.Geom;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Curve = NXOpen.Curve;
using Direction = NXOpen.Direction;
using Part = NXOpen.Part;
using NXOpen.Positioning;
using Plane = Snap.Geom.Surface.Plane;
using TalvaZa.Extensions;

namespace TalvaZa
{
    /// <summary>
    /// Create methods
    /// </summary>
    public static partial class Create
    {
        /// <summary>
        /// Create touch constraint between two datum planes
        /// </summary>
        public static DisplayedConstraint Touch(DatumPlane datumPlane1, DatumPlane datumPlane2) => Touch(displayObject1: datumPlane1, displayableObject2: datumPlane2);

        /// <summary>
        /// Create touch constraint between two faces
        /// </summary>
        public static DisplayedConstraint Touch(Face face1, Face face2) => Touch(displayObject1: face1, displayableObject2: face2);

        /// <summary>
        /// Create touch constraint between two displayable objects
        /// </summary>
        public static DisplayedConstraint Touch(DisplayableObject displayObject1, DisplayableObject displayableObject2)
        {
            // The constraint is created in the assembly of the first object's owning part, so that
            // part's positioner carries the whole session.
            var positioner = displayObject1.OwningPart.ComponentAssembly.Positioner;
            // Any network left from an earlier positioning call is cleared before the new
            // constraint session begins.
            positioner.ClearNetwork();
            positioner.BeginAssemblyConstraints();
            // Unlike Align, this path sets no primary arrangement, establishes no component
            // network and uses the no-argument CreateConstraint. Its only solve step is
            // SolvePostponedConstraints.
            var constraint = positioner.CreateConstraint();
            // Touch with ContraAlign makes the two references face opposite ways; the Align helper
            // uses the same Touch type with CoAlign.
            constraint.ConstraintAlignment = Constraint.Alignment.ContraAlign;
            constraint.ConstraintType = Constraint.Type.Touch;
            // As in Align, each reference falls back to the part's assembly when the owning
            // component is null.
            if (displayObject1.OwningComponent != null)
                _ = constraint.CreateConstraintReference(displayObject1.OwningComponent, displayObject1, false, false, false);
            else
                _ = constraint.CreateConstraintReference(displayObject1.OwningPart.ComponentAssembly, displayObject1, false, false, false);
            // References are created in parameter order, so the first object is always listed
            // first in the constraint.
            if (displayableObject2.OwningComponent != null)
                _ = constraint.CreateConstraintReference(displayableObject2.OwningComponent, displayableObject2, false, false, false);
            else
                _ = constraint.CreateConstraintReference(displayableObject2.OwningPart.ComponentAssembly, displayableObject2, false, false, false);
            // Postponed constraints are solved while the session is still open;
            // EndAssemblyConstraints then closes it, and the displayed constraint is read
            // afterwards.
            positioner.SolvePostponedConstraints();
            positioner.EndAssemblyConstraints();
            return constraint.GetDisplayedConstraint();
        }

        /// <summary>
        /// Create align constraint between two datum planes
        /// </summary>
        public static DisplayedConstraint Align(DatumPlane datumPlane1, DatumPlane datumPlane2) => Align(movableObject: datumPlane1, nonMovableObject: datumPlane2);

        /// <summary>
        /// Create align constraint between two faces
        /// </summary>
        public static DisplayedConstraint Align(Face face1, Face face2) => Align(movableObject: face1, nonMovableObject: face2);

        /// <summary>
        /// Create align constraint between two displayable objects
        /// </summary>
        public static DisplayedConstraint Align(DisplayableObject movableObject, DisplayableObject nonMovableObject)
        {
            // The movable object's owning part supplies the positioner, and that assembly's active
            // arrangement becomes the primary arrangement for this positioning.
            var positioner = movableObject.OwningPart.ComponentAssembly.Positioner;
            positioner.ClearNetwork();
            positioner.PrimaryArrangement = movableObject.OwningPart.ComponentAssembly.ActiveArrangement;
            positioner.BeginAssemblyConstraints();
            // The network is cast explicitly, so a network that is not a ComponentNetwork raises
            // InvalidCastException. MoveObjectsState and the Existing arrangements mode are set
            // before the constraint is created.
            var componentNetwork = (ComponentNetwork)positioner.EstablishNetwork();
            componentNetwork.MoveObjectsState = true;
            componentNetwork.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;
            // A Touch constraint with CoAlign is how an align is expressed here: both references
            // point the same way instead of opposite.
            var constraint = positioner.CreateConstraint(true);
            constraint.ConstraintAlignment = Constraint.Alignment.CoAlign;
            constraint.ConstraintType = Constraint.Type.Touch;

            // Create constraint reference
            if (movableObject.OwningComponent != null)
                _ = constraint.CreateConstraintReference(movableObject.OwningComponent, movableObject, false, false, false);
            else
                _ = constraint.CreateConstraintReference(movableObject.OwningPart.ComponentAssembly, movableObject, false, false, false);
            // The movable object is referenced first and the non-movable one second, following the
            // parameter order.
            if (nonMovableObject.OwningComponent != null)
                _ = constraint.CreateConstraintReference(nonMovableObject.OwningComponent, nonMovableObject, false, false, false);
            else
                _ = constraint.CreateConstraintReference(nonMovableObject.OwningPart.ComponentAssembly, nonMovableObject, false, false, false);

            // The constraint is added to the network before Solve, so this solve includes it. The
            // Distance helper below solves without this step.
            _ = componentNetwork.AddConstraint(constraint);

            // solve
            _ = componentNetwork.Solve();
            
            // close positioner
            positioner.SolvePostponedConstraints();
            // EndAssemblyConstraints closes the session opened above; the displayed constraint is
            // read only after it ends.
            positioner.EndAssemblyConstraints();

            return constraint.GetDisplayedConstraint();
        }

        /// <summary>
        /// Create distance constraint between two displayable objects
        /// </summary>
        public static DisplayedConstraint Distance(DisplayableObject movableObject, DisplayableObject nonMovableObject, double distance) => Distance(movableObject, nonMovableObject, distance.ToString(CultureInfo.InvariantCulture));

        /// <summary>
        /// Create distance constraint between two displayable objects
        /// </summary>
        public static DisplayedConstraint Distance(DisplayableObject movableObject, DisplayableObject nonMovableObject, string distance)
        {
            // Same session setup as Align: the positioner comes from the movable object's part,
            // its active arrangement becomes primary, and then a component network is established.
            var positioner = movableObject.OwningPart.ComponentAssembly.Positioner;
            positioner.ClearNetwork();
            positioner.PrimaryArrangement = movableObject.OwningPart.ComponentAssembly.ActiveArrangement;
            positioner.BeginAssemblyConstraints();
            var componentNetwork = (ComponentNetwork)positioner.EstablishNetwork();
            componentNetwork.MoveObjectsState = true;
            componentNetwork.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;
            // No alignment is set for a distance constraint, unlike Touch and Align.
            var constraint = positioner.CreateConstraint(true);
            constraint.ConstraintType = Constraint.Type.Distance;
            // The distance is an expression string, so it may be a formula or a reference to
            // another expression. The double overload formats it in the invariant culture.
            constraint.Expression.RightHandSide = distance;

            // Create constraint reference
            if (movableObject.OwningComponent != null)
                _ = constraint.CreateConstraintReference(movableObject.OwningComponent, movableObject, false, false, false);
            else
                _ = constraint.CreateConstraintReference(movableObject.OwningPart.ComponentAssembly, movableObject, false, false, false);
            // As in Align, the movable object is referenced first; DistanceConstraint further down
            // uses the opposite order.
            if (nonMovableObject.OwningComponent != null)
                _ = constraint.CreateConstraintReference(nonMovableObject.OwningComponent, nonMovableObject, false, false, false);
            else
                _ = constraint.CreateConstraintReference(nonMovableObject.OwningPart.ComponentAssembly, nonMovableObject, false, false, false);

            // solve
            _ = componentNetwork.Solve();

            // close positioner
            positioner.DeleteNonPersistentConstraints();
            // Non-persistent constraints are deleted before the session ends, whereas Align calls
            // SolvePostponedConstraints at this point.
            positioner.EndAssemblyConstraints();

            return constraint.GetDisplayedConstraint();
        }

        /// <summary>
        /// Fixes a component
        /// </summary>
        public static DisplayedConstraint Fix(Component component)
        {
            // The positioner is taken from the assembly of the part that owns the component.
            var positioner = component.OwningPart.ComponentAssembly.Positioner;
            positioner.ClearNetwork();
            positioner.BeginAssemblyConstraints();
            var constraint = positioner.CreateConstraint();
            constraint.ConstraintType = Constraint.Type.Fix;
            // A Fix constraint has a single reference, and the component serves as both its owner
            // and its geometry.
            _ = constraint.CreateConstraintReference(component, component, false, false, false);
            // As in Touch, no network is established; SolvePostponedConstraints is the only solve
            // step before the session ends.
            positioner.SolvePostponedConstraints();
            positioner.EndAssemblyConstraints();
            return constraint.GetDisplayedConstraint();
        }

        /// <summary>
        /// NX Journal
        /// </summary>
        public static void Main1()
        {
            // Works on the session's current work part. Every lookup below depends on objects with
            // these exact names existing in that part and its components.
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;

            Part displayPart = theSession.Parts.Display;
            // The visible mark wraps the whole operation and markId2 marks its start. By the end,
            // marks 1, 3, 4, 5 and 6 are deleted, while markId2 is only renamed.
            Session.UndoMarkId markId1 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Create Constraints with Positioning Task");

            Session.UndoMarkId markId2 = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "Start");

            NXOpen.Positioning.ComponentPositioner positioner1;
            positioner1 = workPart.ComponentAssembly.Positioner;
            positioner1.ClearNetwork();
            // The primary arrangement is found by name here and reset to null just before
            // EndAssemblyConstraints.
            NXOpen.Assemblies.Arrangement arrangement1 = ((NXOpen.Assemblies.Arrangement)workPart.ComponentAssembly.Arrangements.FindObject("Arrangement 1"));
            positioner1.PrimaryArrangement = arrangement1;
            positioner1.BeginAssemblyConstraints();
            bool isInterpartPosEnabled1;
            isInterpartPosEnabled1 = theSession.Preferences.Assemblies.InterpartPositioning;
            NXOpen.Positioning.Network network1 = positioner1.EstablishNetwork();
            NXOpen.Positioning.ComponentNetwork componentNetwork1 = (NXOpen.Positioning.ComponentNetwork)network1;
            componentNetwork1.MoveObjectsState = true;
            NXOpen.Assemblies.Component displayComponent1;
            displayComponent1 = null;
            // The network's display component is set to null, and MoveObjectsState is set both on
            // the component network and again on the network further down.
            network1.DisplayComponent = displayComponent1;
            componentNetwork1.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Existing;

            theSession.SetUndoMarkName(markId2, "Assembly Constraints Dialog");

            network1.MoveObjectsState = true;

            Session.UndoMarkId markId3;
            // markId3 is the mark that both DoUpdate calls further down update to.
            markId3 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints Update");

            Session.UndoMarkId markId4;
            markId4 = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "Create Constraint");

            // The constraint is a Touch with CoAlign, the same pairing the Align helper uses.
            NXOpen.Positioning.Constraint constraint1 = positioner1.CreateConstraint(true);
            NXOpen.Positioning.ComponentConstraint componentConstraint1 = (NXOpen.Positioning.ComponentConstraint)constraint1;
            componentConstraint1.ConstraintAlignment = NXOpen.Positioning.Constraint.Alignment.CoAlign;
            componentConstraint1.ConstraintType = NXOpen.Positioning.Constraint.Type.Touch;

            NXOpen.DatumPlane datumPlane1 = (NXOpen.DatumPlane)workPart.Datums.FindObject("DATUM_CSYS(0) XY plane");
            NXOpen.Positioning.ConstraintReference constraintReference1;
            // The first reference is a datum plane in the work part itself, so its owner is the
            // work part's assembly.
            constraintReference1 = componentConstraint1.CreateConstraintReference(workPart.ComponentAssembly, datumPlane1, false, false, false);
            NXOpen.Point3d primaryHelpPoint1 = new(4.8977747437728579, 1.7763568394002505E-15, 7.5612611618164515);
            // Both references get help points at fixed coordinates.
            constraintReference1.HelpPoint = primaryHelpPoint1;
            NXOpen.Assemblies.Component component1;
            component1 = (NXOpen.Assemblies.Component)workPart.ComponentAssembly.RootComponent.FindObject("COMPONENT 000002-Press-08-Assembly 1");
            NXOpen.Assemblies.Component component2;
            // The face is looked up through component2, a child of component1, but its reference
            // is created with component1 as the owner.
            component2 = (NXOpen.Assemblies.Component)component1.FindObject("COMPONENT seed-press 2");
            NXOpen.Face face1;
            face1 = (NXOpen.Face)component2.FindObject("PROTO#.Features|EXTRUDED(5)|FACE 10000000 {(-0,0,10) EXTRUDED(5)}");
            NXOpen.Positioning.ConstraintReference constraintReference2;
            constraintReference2 = componentConstraint1.CreateConstraintReference(component1, face1, false, false, false);
            NXOpen.Point3d secondaryHelpPoint1 = new(-2.8616590148810768, -17.505756223088742, 25.0);
            constraintReference2.HelpPoint = secondaryHelpPoint1;
            // SetFixHint(true) is set on the face reference only.
            constraintReference2.SetFixHint(true);

            // The network is solved twice; between the two solves, an Assembly Constraints mark is
            // created and then deleted right away.
            network1.Solve();
            NXOpen.Session.UndoMarkId markId5;
            markId5 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints");

            theSession.DeleteUndoMark(markId5, null);

            NXOpen.Session.UndoMarkId markId6;
            markId6 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints");

            network1.Solve();

            // After the second solve the network is cleared and put on the update manager's delete
            // list. The model is then updated to markId3 both before and after non-persistent
            // constraints are deleted.
            positioner1.ClearNetwork();

            int nErrs1;
            nErrs1 = theSession.UpdateManager.AddToDeleteList(componentNetwork1);

            int nErrs2;
            nErrs2 = theSession.UpdateManager.DoUpdate(markId3);

            positioner1.DeleteNonPersistentConstraints();

            int nErrs3;
            nErrs3 = theSession.UpdateManager.DoUpdate(markId3);

            theSession.DeleteUndoMark(markId6, null);

            theSession.SetUndoMarkName(markId2, "Assembly Constraints");

            NXOpen.Assemblies.Arrangement nullAssemblies_Arrangement = null;
            // The primary arrangement is cleared before the session ends, undoing the assignment
            // made at the start.
            positioner1.PrimaryArrangement = nullAssemblies_Arrangement;
            positioner1.EndAssemblyConstraints();

            theSession.DeleteUndoMark(markId3, null);

            theSession.DeleteUndoMark(markId4, null);

            theSession.DeleteUndoMark(markId1, null);
        }

        /// <summary>
        /// Create a collector holding an edge multiple seed tangent rule
        /// </summary>
        public static ScCollector EdgeMultipleSeedTangentRuleCollector(Part part, double angleTolerance, bool hasSameConvexity, params Edge[] edges)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rule
            var rule = EdgeMultipleSeedTangentRule(part, angleTolerance, hasSameConvexity, edges);
            // Each single-rule collector here replaces its rule list with just this one rule,
            // passing false for the flag that ScCollector below exposes as createRulesWoUpdate.
            collector.ReplaceRules(new SelectionIntentRule[] { rule }, false);
            return collector;
        }

        /// <summary>
        /// Create a collector holding a curve dumb rule
        /// </summary>
        public static ScCollector CurveDumbCollector(Part part, bool createRulesWoUpdate, params Curve[] curves)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rule
            var rule = CurveDumbRule(part, curves);
            // All curves go into one dumb rule, so the collector holds exactly the curves passed
            // in.
            collector.ReplaceRules(new SelectionIntentRule[] { rule }, false);
            return collector;
        }

        /// <summary>
        /// Create a collector holding a body dumb rule
        /// </summary>
        public static ScCollector BodyDumbRuleCollector(Part part, bool includeSheetBodies, params Body[] bodies)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rule
            var rule = BodyDumbRule(part, includeSheetBodies, bodies);
            // includeSheetBodies is forwarded to the body dumb rule; the params overload below
            // always passes true.
            collector.ReplaceRules(new SelectionIntentRule[] { rule }, false);
            return collector;
        }

        /// <summary>
        /// Create a collector holding a body dumb rule that includes sheet bodies
        /// </summary>
        public static ScCollector BodyDumbRuleCollector(Part part, params Body[] bodies) => BodyDumbRuleCollector(part: part, includeSheetBodies: true, bodies: bodies);

        /// <summary>
        /// Create a collector holding an edge multiple seed tangent rule with default settings
        /// </summary>
        public static ScCollector EdgeMultipleSeedTangentRuleCollector(Part part, params Edge[] edges) => EdgeMultipleSeedTangentRuleCollector(part, 0.5, true, edges);

        /// <summary>
        /// Create a collector holding an edge tangent rule
        /// </summary>
        public static ScCollector EdgeTangentRuleCollector(Part part, Edge startEdge, Edge endEdge = null, bool isFromStart = true, double angleTolerance = 0.5, bool hasSameConvexity = true, bool allowLaminarEdge = false)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rule
            var rule = EdgeTangentRule(part, startEdge, endEdge, isFromStart, angleTolerance, hasSameConvexity, allowLaminarEdge);
            // The defaults match those of EdgeTangentRule, which builds the single rule placed in
            // this collector.
            collector.ReplaceRules(new SelectionIntentRule[] { rule }, false);
            return collector;
        }
        
        /// <summary>
        /// Create a collector from rules and negated entities
        /// </summary>
        public static ScCollector ScCollector(Part part, DisplayableObject[] negatedEntities, bool createRulesWoUpdate, params SelectionIntentRule[] rules)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rules
            collector.ReplaceRules(rules, negatedEntities, createRulesWoUpdate);
            // The negated entities travel with the rules into ReplaceRules, and
            // createRulesWoUpdate is passed through unchanged.
            return collector;
        }

        /// <summary>
        /// Create a collector from rules
        /// </summary>
        public static ScCollector ScCollector(Part part, bool createRulesWoUpdate, params SelectionIntentRule[] rules)
        {
            // Collector
            ScCollector collector = part.ScCollectors.CreateCollector();

            // rules
            collector.ReplaceRules(rules, createRulesWoUpdate);
            // The params-only overload below calls this one with createRulesWoUpdate set to false.
            return collector;
        }

        /// <summary>
        /// Create a collector from rules
        /// </summary>
        public static ScCollector ScCollector(Part part, params SelectionIntentRule[] rules) => ScCollector(part, false, rules);

        /// <summary>
        /// Creates a block for the given orientation.
        /// </summary>
        /// <param name="length">The length of the block.</param>
        /// <param name="width">The width of the block.</param>
        /// <param name="height">The height of the block.</param>
        public static Block Block(Part part, Position origin, Orientation orientation, double length, double width, double height) => Block(part, origin, orientation, string.Format(CultureInfo.InvariantCulture, "{0}", length), string.Format(CultureInfo.InvariantCulture, "{0}", width), string.Format(CultureInfo.InvariantCulture, "{0}", height));

        /// <summary>
        /// Creates a block for the given orientation.
        /// </summary>
        /// <param name="length">The length of the block.</param>
        /// <param name="width">The width of the block.</param>
        /// <param name="height">The height of the block.</param>
        public static Block Block(Part part, Position origin, Orientation orientation, string length, string width, string height)
        {
            // Block Feature Builder
            var builder = part.Features.CreateBlockFeatureBuilder(null);
            // Destroy builder
            try
            {
                // Targets
                builder.BooleanOption.SetTargetBodies(new Body[1]);

                // Setup
                builder.BooleanType = Feature.BooleanType.Create;

                // Settings
                builder.SetOrientation(orientation.AxisX, orientation.AxisY);
                // Lengths are expression strings, which is why the double overload formats them in
                // the invariant culture: 2.5 becomes "2.5" even where the current culture writes
                // "2,5". Length runs along AxisX and width along AxisY, as set just above.
                builder.SetOriginAndLengths(origin, length, width, height);

                // Commit runs inside try, so Destroy in the finally runs whether Commit returns or
                // throws.
                return (Block)builder.Commit();
            }
            finally
            {
                builder.Destroy();
            }
        }

        /// <summary>
        /// Create a Block in the work part
        /// </summary>
        public static Block CreateBlock(Position origin, Orientation orientation, string length, string width, string height)
        {
            // Block
            var builder = Globals._WorkPart.Features.CreateBlockFeatureBuilder(null);

            // Destroy builder
            try
            {
                // The target array holds a single null entry, and BooleanType Create makes the
                // block a new body instead of combining it with a target.
                builder.BooleanOption.SetTargetBodies(new Body[1]);
                builder.BooleanType = Feature.BooleanType.Create;

                // Orientation
                builder.SetOrientation(orientation.AxisX, orientation.AxisY);

                // Position
                builder.SetOriginAndLengths(origin, length, width, height);

                // Same steps as Block, but the builder comes from the part held in
                // Globals._WorkPart instead of a part argument.
                return (Block)builder.Commit();
            }
            finally
            {
                builder.Destroy();
            }
        }

        /// <summary>
        /// Create a symmetric chamfer on the given edges
        /// </summary>
        public static Chamfer Chamfer_Symmetric(Part part, string distance, double tolerance, params Edge[] edges)
        {
            // Chamfer feature builder
            var chamferBuilder = part.Features.CreateChamferBuilder(null);
            // A using declaration keeps the Destroyer alive until the method returns, so Commit
            // below runs before it is disposed.
            using var destroyer = new Utilities.Destroyer(chamferBuilder);
            chamferBuilder.Tolerance = tolerance;
            chamferBuilder.Option = ChamferBuilder.ChamferOption.SymmetricOffsets;
            // With SymmetricOffsets, only FirstOffset is set; it takes an expression string.
            chamferBuilder.FirstOffset = distance;

            // The edges go into one edge dumb rule, held in a new collector that becomes the
            // chamfer's edge set.
            var ruleDumb = part.ScRuleFactory.CreateRuleEdgeDumb(edges);

            // Collector
            var collector = part.ScCollectors.CreateCollector();
            collector.ReplaceRules(new SelectionIntentRule[] { ruleDumb }, false);
            chamferBuilder.SmartCollector = collector;

            // Return chamfer
            return (Chamfer)chamferBuilder.Commit();
        }

        /// <summary>
        /// Create a symmetric chamfer on the edges selected by the given rules
        /// </summary>
        public static Chamfer Chamfer_Symmetric(Part part, string distance, double tolerance, params SelectionIntentRule[] rules)
        {
            // Rules
            using var rulesDestroy = new Utilities.Destroyer(rules);

            // rule collector
            var ruleCollector = part.ScCollectors.CreateCollector();
            // Both Destroyers are declared with using, so the rules and the collector are disposed
            // only when this method returns, after the collector overload has committed the
            // chamfer.
            using var collectorDestroy = new Utilities.Destroyer(ruleCollector);
            ruleCollector.ReplaceRules(rules, false);

            return Chamfer_Symmetric(part, distance, tolerance, ruleCollector);
        }

        /// <summary>
        /// Create a symmetric chamfer on the edges of the given collector
        /// </summary>
        public static Chamfer Chamfer_Symmetric(Part part, string distance, double tolerance, ScCollector collector)
        {
            // Chamfer feature builder
            var chamferBuilder = part.Features.CreateChamferBuilder(null);
            using var destroyer = new Utilities.Destroyer(chamferBuilder);
            // Same settings as the edge overload, but the collector is used as given and is not
            // wrapped in a Destroyer here.
            chamferBuilder.Option = ChamferBuilder.ChamferOption.SymmetricOffsets;
            chamferBuilder.Tolerance = tolerance;
            chamferBuilder.FirstOffset = distance;
            chamferBuilder.SmartCollector = collector;

            // Return chamfer
            return (Chamfer)chamferBuilder.Commit();
        }

        /// <summary>
        /// Create an Extract Face feature
        /// </summary>
        public static NXOpen.Features.ExtractFace ExtractFace(Part workPart, ExtractFaceBuilder.ParentPartType parentPartType, ExtractFaceBuilder.ExtractType extractType, ExtractFaceBuilder.FeatureOptionType featureOptionType, bool associative, bool fixAtCurrentTimeStamp, params SelectionIntentRule[] rules)
        {
            // extract face
            var extractFaceBuilder = workPart.Features.CreateExtractFaceBuilder(null);
            using var destroyer = new Utilities.Destroyer(extractFaceBuilder);
            extractFaceBuilder.ParentPart = parentPartType;
            extractFaceBuilder.Associative = associative;
            extractFaceBuilder.FixAtCurrentTimestamp = fixAtCurrentTimeStamp;
            extractFaceBuilder.Type = extractType;
            extractFaceBuilder.FeatureOption = featureOptionType;
            // The rules replace whatever the builder's own extract collector holds; no new
            // collector is created.
            extractFaceBuilder.ExtractBodyCollector.ReplaceRules(rules, false);

            // The committed object is cast to ExtractFace, so an object of another type raises
            // InvalidCastException.
            return (NXOpen.Features.ExtractFace)extractFaceBuilder.Commit();
        }

        /// <summary>
        /// Create an Offset Surface
        /// </summary>
        public static OffsetSurface OffsetSurface(Part part, string offsetDistance, OffsetSurfaceBuilder.OutputOptionType outputOptionType, ScCollector collector)
        {
            // offset surface
            var offsetSurfaceBuilder = part.Features.CreateOffsetSurfaceBuilder(null);
            using var destroyer = new Utilities.Destroyer(offsetSurfaceBuilder);

            // The face set pairs the offset distance expression with the collector's faces and is
            // appended to the builder below.
            NXOpen.GeometricUtilities.FaceSetOffset faceSetOffset = part.FaceSetOffsets.CreateFaceSet(offsetDistance, collector, false, 0);

            // settings
            offsetSurfaceBuilder.OutputOption = outputOptionType;
            // The tolerance is fixed at 0.0004 instead of coming from a parameter; Tube and
            // TrimBody2 use the same value.
            offsetSurfaceBuilder.Tolerance = 0.0004;
            offsetSurfaceBuilder.FaceSets.Append(faceSetOffset);
            offsetSurfaceBuilder.PartialOption = true;

            return (OffsetSurface)offsetSurfaceBuilder.Commit();
        }

        /// <summary>
        /// Create an Extrude
        /// </summary>
        public static Extrude Extrude(Part part, string startExtend, string endExtend, Section section, Direction direction)
        {
            // Extrude builder
            var extrudeBuilder = part.Features.CreateExtrudeBuilder(null);
            using var destroyer = new Utilities.Destroyer(extrudeBuilder);

            // Boolean
            extrudeBuilder.BooleanOperation.Type = BooleanOperation.BooleanType.Create;

            // Setup extrude

            extrudeBuilder.Section = section;
            // The section and direction are used as given, with no check that the direction suits
            // the section.
            extrudeBuilder.Direction = direction;
            // The start and end limits are expression strings, for example "0" and "10", written
            // into the limit expressions. The double overload below writes Value instead.
            extrudeBuilder.Limits.StartExtend.Value.RightHandSide = startExtend;
            extrudeBuilder.Limits.EndExtend.Value.RightHandSide = endExtend;

            // Return extrude
            return (Extrude)extrudeBuilder.Commit();
        }

        /// <summary>
        /// Create a Offset Face
        /// </summary>
        public static OffsetFace OffsetFace(Part part, string distance, bool direction, params SelectionIntentRule[] rules)
        {
            var offsetFaceBuilder = part.Features.CreateOffsetFaceBuilder(null);
            using var destroyer = new Utilities.Destroyer(offsetFaceBuilder);

            // Settings
            offsetFaceBuilder.Distance.RightHandSide = distance;
            offsetFaceBuilder.Direction = direction;
            offsetFaceBuilder.FaceCollector.ReplaceRules(rules, false);

            // Commit and return
            return (OffsetFace)offsetFaceBuilder.Commit();
        }

        /// <summary>
        /// Create an Edge Blend on the edges of the given collectors
        /// </summary>
        public static EdgeBlend EdgeBlend(Part part, string radius, params ScCollector[] collectors)
        {
            // Blend
            var blendBuilder = part.Features.CreateEdgeBlendBuilder(null);
            // The Destroyer is disposed after Commit returns, because the using declaration spans
            // the whole method.
            using var destroyer = new Utilities.Destroyer(blendBuilder);

            // Settings
            foreach (var collector in collectors)
            {
                // Each collector becomes its own chainset, all with the same radius expression.
                // With no collectors, no chainset is added before Commit.
                blendBuilder.AddChainset(collector, radius);
            }

            // Return blend
            return (EdgeBlend)blendBuilder.Commit();
        }

        /// <summary>
        /// Create a Extrude of the given lines along the Z axis
        /// </summary>
        public static Extrude Extrude(Part part, double startExtend, double endExtend, Line[] lines)
        {
            // Extrude builder
            var extrudeBuilder = part.Features.CreateExtrudeBuilder(null);
            try
            {
                // Create...
                extrudeBuilder.AllowSelfIntersectingSection(false);
                extrudeBuilder.BooleanOperation.Type = BooleanOperation.BooleanType.Create;
                extrudeBuilder.Offset.Option = NXOpen.GeometricUtilities.Type.NoOffset;
                extrudeBuilder.Limits.SymmetricOption = false;
                // These doubles are written straight into the limit values instead of being
                // formatted into expression strings.
                extrudeBuilder.Limits.StartExtend.Value.Value = startExtend;
                extrudeBuilder.Limits.EndExtend.Value.Value = endExtend;

                var section = part.Sections.CreateSection();
                // OfType<Curve> drops null entries, so null lines never reach the rule.
                var curveRule = part.ScRuleFactory.CreateRuleCurveDumb(lines.OfType<Curve>().ToArray());
                // lines[0] is the section's seed curve, so an empty array throws
                // IndexOutOfRangeException here.
                section.AddToSection(new SelectionIntentRule[] { curveRule }, lines[0], null, null, Position.Origin, NXOpen.Section.Mode.Create);
                extrudeBuilder.Section = section;
                // The direction is fixed to +Z from the absolute origin, whatever plane the lines
                // lie in.
                extrudeBuilder.Direction = part.Directions.CreateDirection(Position.Origin, Vector.AxisZ, NXOpen.SmartObject.UpdateOption.AfterModeling);

                // Commit and return
                return (Extrude)extrudeBuilder.Commit();
            }
            finally
            {
                extrudeBuilder.Destroy();
            }
        }

        /// <summary>
        /// Create Linked Body
        /// </summary>
        public static ExtractFace[] LinkedBody(Part part, bool inheritDisplayProperties, bool makePositionIndependent, ExtractFaceBuilder.FeatureOptionType featureOptionType, params Body[] bodies)
        {
            var linkBuilder = part.Features.CreateExtractFaceBuilder(null);
            try
            {
                // Settings
                linkBuilder.Associative = true;
                linkBuilder.CopyThreads = false;
                linkBuilder.FeatureOption = featureOptionType;
                linkBuilder.FixAtCurrentTimestamp = false;
                linkBuilder.InheritDisplayProperties = inheritDisplayProperties;
                linkBuilder.MakePositionIndependent = makePositionIndependent;
                linkBuilder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;
                // The bodies are linked through a body dumb rule that includes sheet bodies, with
                // ParentPart set to OtherPart.
                linkBuilder.ExtractBodyCollector.ReplaceRules(new SelectionIntentRule[] { BodyDumbRule(part, bodies) }, false);

                // Commit and return
                _ = linkBuilder.Commit();

                // All committed objects are returned, not only the one Commit gives back. Cast
                // throws InvalidCastException if any of them is not an ExtractFace.
                return linkBuilder.GetCommittedObjects().Cast<ExtractFace>().ToArray();
            }
            finally
            {
                linkBuilder.Destroy();
            }
        }

        /// <summary>
        /// Substract
        /// </summary>
        public static BooleanFeature Subtract(Part part, Body targetBody, params Body[] toolBodies) => Subtract(part, new[] { targetBody }, toolBodies);

        /// <summary>
        /// Unite
        /// </summary>
        public static BooleanFeature Unite(Part part, Body targetBody, params Body[] toolBodies) => Unite(part, new[] { targetBody }, toolBodies);

        /// <summary>
        /// Intersect
        /// </summary>
        public static BooleanFeature Intersect(Part part, Body targetBody, params Body[] toolBodies) => Intersect(part, new[] { targetBody }, toolBodies);

        /// <summary>
        /// Boolean feature of the given type
        /// </summary>
        public static BooleanFeature BooleanFeature(Part part, NXOpen.Features.Feature.BooleanType booleanType, Body targetBody, params Body[] toolBodies) => BooleanFeature(part, booleanType, new[] { targetBody }, toolBodies);

        /// <summary>
        /// Creates a datum Csys for the given X and Y vectors.
        /// </summary>
        public static Feature DatumCsys(Part workPart, Position origin, Vector xVector, Vector yVector) => DatumCsys(workPart, origin, new Orientation(xVector, yVector));

        /// <summary>
        /// Creates a solid cylinder
        /// </summary>
        public static Cylinder Cylinder(Part part, string diameter, string height, Position origin, Vector direction)
        {
            // Create cylinder
            var cylinderBuilder = part.Features.CreateCylinderBuilder(null);
            using var destroyer = new Utilities.Destroyer(cylinderBuilder);
            // With AxisDiameterAndHeight, the cylinder is set by the four values below: diameter
            // and height expressions, the origin and the axis direction.
            cylinderBuilder.Type = CylinderBuilder.Types.AxisDiameterAndHeight;
            cylinderBuilder.Diameter.RightHandSide = diameter;
            cylinderBuilder.Height.RightHandSide = height;
            cylinderBuilder.Origin = origin;
            cylinderBuilder.Direction = direction;
            return (Cylinder)cylinderBuilder.Commit();
        }

        /// <summary>
        /// Create a tube along the given curve
        /// </summary>
        public static Tube Tube(Part part, string innerDiameter, string outerDiameter, Curve curve)
        {
            // Tube builder
            var tubeBuilder = part.Features.CreateTubeBuilder(null);
            using var destroyer = new Utilities.Destroyer(tubeBuilder);

            // Settings
            tubeBuilder.Tolerance = 0.0004;
            // The path section accepts curves and points. The single curve is added through a
            // base-curve dumb rule, with the curve itself as the seed.
            tubeBuilder.PathSection.SetAllowedEntityTypes(NXOpen.Section.AllowTypes.CurvesAndPoints);
            tubeBuilder.OutputOption = TubeBuilder.Output.SingleSegment;

            var curveRule = part.ScRuleFactory.CreateRuleBaseCurveDumb(new IBaseCurve[] { curve });
            tubeBuilder.PathSection.AddToSection(new SelectionIntentRule[] { curveRule }, curve, null, null, Position.Origin, NXOpen.Section.Mode.Create, false);

            // Outer and inner diameters are expression strings, passed through unchanged.
            tubeBuilder.OuterDiameter.RightHandSide = outerDiameter;
            tubeBuilder.InnerDiameter.RightHandSide = innerDiameter;

            return (Tube)tubeBuilder.Commit();
        }

        /// <summary>
        /// Creates a linked datum plane
        /// </summary>
        public static WaveDatum LinkedDatumPlane(Part part, DatumPlane datumPlane)
        {
            // Some constants
            const WaveLinkBuilder.Types type = WaveLinkBuilder.Types.DatumLink;

            // Add a wave datum builder
            var waveBuilder = part.BaseFeatures.CreateWaveLinkBuilder(null);
            using var destroyer = new Utilities.Destroyer(waveBuilder);
            waveBuilder.Type = type;
            waveBuilder.WaveDatumBuilder.Associative = true;
            // The datum is added to the wave builder's datum list, and the result of Add is
            // discarded. Commit returns the linked feature, which is cast to WaveDatum below.
            _ = waveBuilder.WaveDatumBuilder.Datums.Add(datumPlane);
            var linkedDatum = waveBuilder.Commit();

            // Return as WaveDatum
            return (WaveDatum)linkedDatum;
        }

        /// <summary>
        /// Create an offset region
        /// </summary>
        public static OffsetRegion OffsetRegion(Part workPart)
        {
            AdmOffsetRegionBuilder admOffsetRegionBuilder1;
            admOffsetRegionBuilder1 = workPart.Features.CreateAdmOffsetRegionBuilder(null);
            using var destroyer = new Utilities.Destroyer(admOffsetRegionBuilder1);
            admOffsetRegionBuilder1.FaceToOffset.RelationScope = 511;

            // The method depends on objects with these exact names in workPart: an existing
            // collector is emptied, and one face of a named extrude becomes the face to offset.
            ScCollector scCollector1 = (ScCollector)workPart.FindObject("ENTITY 113 2");
            scCollector1.ReplaceRules(new SelectionIntentRule[0], false);

            Face[] face1 = new Face[1];
            NXOpen.Features.Extrude extrude1 = (NXOpen.Features.Extrude)workPart.Features.FindObject("EXTRUDE(3)");
            Face face2 = (Face)extrude1.FindObject("FACE 160 {(4.9,-8.8,7.4) EXTRUDE(3)}");
            face1[0] = face2;
            FaceDumbRule faceDumbRule1 = workPart.ScRuleFactory.CreateRuleFaceDumb(face1);

            SelectionIntentRule[] rules1 = new SelectionIntentRule[1];
            rules1[0] = faceDumbRule1;
            admOffsetRegionBuilder1.FaceToOffset.FaceCollector.ReplaceRules(rules1, false);

            // The offset distance is the fixed expression "1".
            admOffsetRegionBuilder1.Distance.RightHandSide = "1";

            return (OffsetRegion)admOffsetRegionBuilder1.Commit();
        }

        /// <summary>
        /// Trim Body
        /// </summary>
        /// <param name="targetBody">The body to trim.</param>
        /// <param name="trimPlane">The datum plane to trim with.</param>
        public static TrimBody2 TrimBody2(Part part, Body targetBody, DatumPlane trimPlane)
        {
            // Trim builder
            var trimBuilder = part.Features.CreateTrimBody2Builder(null);
            using var destroyer = new Utilities.Destroyer(trimBuilder);

            // Settings
            trimBuilder.Tolerance = 0.0004;
            // Section distance and chaining tolerances are fixed next to the 0.0004 body
            // tolerance.
            trimBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.DistanceTolerance = 0.0004;
            trimBuilder.BooleanTool.ExtrudeRevolveTool.ToolSection.ChainingTolerance = 0.00038;
            // A new collector is made for the target and filled with a body dumb rule that
            // includes sheet bodies (true).
            trimBuilder.TargetBodyCollector = part.ScCollectors.CreateCollector();
            Body[] theBodies_6 = new Body[]
            {
              targetBody
            };
            trimBuilder.TargetBodyCollector.ReplaceRules(new SelectionIntentRule[]
            {
                part.ScRuleFactory.CreateRuleBodyDumb(theBodies_6, true)
            }, false);
            // The trim tool is the datum plane, given through a face datum rule on the builder's
            // face-plane tool.
            trimBuilder.BooleanTool.FacePlaneTool.ToolFaces.FaceCollector.ReplaceRules(new SelectionIntentRule[]
            {
                part.ScRuleFactory.CreateRuleFaceDatum(new DatumPlane[]
                {
                    trimPlane
                })
            }, false);

            // Commit and return
            return (TrimBody2)trimBuilder.Commit();
        }

        /// <summary>
        /// Creates a Csys for the given Component
        /// </summary>
        public static NXOpen.CartesianCoordinateSystem CoordinateSystem(Component component, bool isTemporary = true) => CoordinateSystem(component._OwningPart(), component, isTemporary);

        /// <summary>
        /// Creates a new NX Coordinate System based on the Position in World Coordinate System (WCS)
        /// </summary>
        public static NXOpen.CartesianCoordinateSystem CoordinateSystem(Position origin, NXMatrix nxMatrix, bool isTemporary) => nxMatrix._OwningPart().CoordinateSystems.CreateCoordinateSystem(origin, nxMatrix, isTemporary);

        /// <summary>
        /// Creates a new part file
        /// </summary>
        public static Part Part(Session session, string partFile = @"G:\model1.prt")
        {
            // Create a new part from a template
            var partFileNew = session.Parts.FileNew();
            try
            {
                // The new part is set up from a fixed template in inches, with empty relation,
                // item, specialization and master names. It becomes the displayed part once Commit
                // succeeds.
                partFileNew.TemplateFileName = "model-plain-1-inch-template.prt";
                partFileNew.UseBlankTemplate = false;
                partFileNew.ApplicationName = "ModelTemplate";
                partFileNew.Units = NXOpen.Part.Units.Inches;
                partFileNew.RelationType = "";
                partFileNew.UsesMasterModel = "No";
                partFileNew.TemplateType = FileNewTemplateType.Item;
                partFileNew.TemplatePresentationName = "Model";
                partFileNew.ItemType = "";
                partFileNew.Specialization = "";
                partFileNew.SetCanCreateAltrep(false);
                // partFile names the new file; without an argument the default path is used.
                partFileNew.NewFileName = partFile;
                partFileNew.MasterFileName = "";
                partFileNew.MakeDisplayedPart = true;

                // commit and return
                return (Part)partFileNew.Commit();
            }
            finally
            {
                partFileNew.Destroy();
            }
        }

        /// <summary>
        /// Create Curve Dumb Rule
        /// </summary>
        public static CurveDumbRule CurveDumbRule(Part part, params Curve[] curves) => part.ScRuleFactory.CreateRuleCurveDumb(curves);

        /// <summary>
        /// Create Curve Apparent Chaining Rule
        /// </summary>
        public static ApparentChainingRule ApparentChainingRule(Part part, ICurve seedCurve, View view, ApparentChainingRuleType chainingMethod, ApparentChainingRuleSelection selectionMask, double chainingTolerance, double angleTolerance) => part.ScRuleFactory.CreateRuleApparentChaining(seedCurve, view, chainingMethod, selectionMask, chainingTolerance, angleTolerance);

        /// <summary>
        /// Passes its arguments unchanged, in order, to the rule factory's CreateRuleCurveChain.
        /// </summary>
        public static CurveChainRule CurveChainRule(Part part, ICurve seedCurve, ICurve endCurve, bool isFromSeedStart, double gapTolerance) => part.ScRuleFactory.CreateRuleCurveChain(seedCurve, endCurve, isFromSeedStart, gapTolerance);
        
        /// <summary>
        /// Create Face Tangent Rule
        /// </summary>
        public static FaceTangentRule FaceTangentRule(Part part, Face seedFace, double angleTolerance = 0.5, params Face[] boundaryFaces) => part.ScRuleFactory.CreateRuleFaceTangent(seedFace, boundaryFaces ?? new Face[] { }, angleTolerance);

        /// <summary>
        /// Create Edge Multiple Seed Tangent Rule
        /// </summary>
        public static EdgeMultipleSeedTangentRule EdgeMultipleSeedTangentRule(Part part, double angleTolerance, bool hasSameConvexity, params Edge[] edges) => part.ScRuleFactory.CreateRuleEdgeMultipleSeedTangent(edges, angleTolerance, hasSameConvexity);
        
        /// <summary>
        /// Create Edge Multiple Seed Tangent Rule with default settings
        /// </summary>
        public static EdgeMultipleSeedTangentRule EdgeMultipleSeedTangentRule(Part part, params Edge[] edges) => EdgeMultipleSeedTangentRule(part, 0.5, true, edges);

        /// <summary>
        /// Create Edge Tangent Rule
        /// </summary>
        public static EdgeTangentRule EdgeTangentRule(Part part, Edge startEdge, Edge endEdge=null, bool isFromStart = true, double angleTolerance = 0.5, bool hasSameConvexity = true, bool allowLaminarEdge = false) => part.ScRuleFactory.CreateRuleEdgeTangent(startEdge, endEdge, isFromStart, angleTolerance, hasSameConvexity, allowLaminarEdge);

        /// <summary>
        /// Create Face Dumb Rule
        /// </summary>
        public static FaceDumbRule FaceDumbRule(Part part, params Face[] faces) => part.ScRuleFactory.CreateRuleFaceDumb(faces);

        /// <summary>
        /// Create Body Dumb Rule
        /// </summary>
        public static BodyDumbRule BodyDumbRule(Part part, bool includeSheetBodies, params Body[] bodies) => part.ScRuleFactory.CreateRuleBodyDumb(bodies, includeSheetBodies);

        /// <summary>
        /// Create Body Feature Rule
        /// </summary>
        public static BodyFeatureRule BodyFeatureRule(Part part, bool includeSheetBodies, DisplayableObject partOccurrence, params NXOpen.Features.Feature[] features) => part.ScRuleFactory.CreateRuleBodyFeature(features, includeSheetBodies, partOccurrence);

        /// <summary>
        /// Create Body Feature Rule
        /// </summary>
        public static BodyFeatureRule BodyFeatureRule(Part part, bool includeSheetBodies, params NXOpen.Features.Feature[] features) => part.ScRuleFactory.CreateRuleBodyFeature(features, includeSheetBodies);

        /// <summary>
        /// Create Body Feature Rule
        /// </summary>
        public static BodyFeatureRule BodyFeatureRule(Part part, DisplayableObject partOccurrence, params NXOpen.Features.Feature[] features) => part.ScRuleFactory.CreateRuleBodyFeature(features, partOccurrence);

        /// <summary>
        /// Create Body Feature Rule
        /// </summary>
        public static BodyFeatureRule BodyFeatureRule(Part part, params NXOpen.Features.Feature[] features) => part.ScRuleFactory.CreateRuleBodyFeature(features);

        /// <summary>
        /// Create Body Dumb Rule that includes sheet bodies
        /// </summary>
        public static BodyDumbRule BodyDumbRule(Part part, params Body[] bodies) => BodyDumbRule(part, true, bodies);

        /// <summary>
        /// Create a Section
        /// </summary>
        public static Section Section(Part part, params SelectionIntentRule[] rules)
        {
            // Settings
            var sectionMade = part.Sections.CreateSection();
            // The section is built from the rules with no seed object (null) and the absolute
            // origin as the help point.
            sectionMade.AddToSection(rules, null, null, null, Position.Origin, NXOpen.Section.Mode.Create);
            return sectionMade;
        }

        /// <summary>
        /// Translate according to the given vector
        /// </summary>
        public static void Move(Part workPart, Component component2, Session theSession, Vector vector)
        {
            NXOpen.Positioning.ComponentPositioner positioner1;
            // The positioner is taken from the session's current work part.
            positioner1 = Session.GetSession().Parts.Work.ComponentAssembly.Positioner;
            positioner1.ClearNetwork();
            // BeginMoveComponent opens a move session that the outer finally always ends with
            // EndMoveComponent, even when the drag or the solve throws.
            positioner1.BeginMoveComponent();

            try
            {
                NXOpen.Positioning.ComponentNetwork componentNetwork1;
                componentNetwork1 = (NXOpen.Positioning.ComponentNetwork)positioner1.EstablishNetwork();

                NXObject[] movingGrp1 = new NXObject[1];
                movingGrp1[0] = component2;
                // The moving group holds only component2, so only that component is dragged.
                componentNetwork1.SetMovingGroup(movingGrp1);

                componentNetwork1.BeginDrag();

                try
                {
                    // The inner finally ends the drag whether or not DragByTranslation throws.
                    componentNetwork1.DragByTranslation(vector);
                }
                finally
                {
                    componentNetwork1.EndDrag();
                }

                // After the drag, the display is reset, the result is written to the model with
                // ApplyToModel, and then the network is solved.
                componentNetwork1.ResetDisplay();

                componentNetwork1.ApplyToModel();

                componentNetwork1.Solve();
                
                // The network is cleared before the network object itself is deleted below.
                positioner1.ClearNetwork();
                // Delete Temporary Temponent
                Snap.NX.NXObject.Wrap(componentNetwork1.Tag).Delete();

                // Delete Temporary constraints
                positioner1.DeleteNonPersistentConstraints();
            }
            finally
            {
                positioner1.EndMoveComponent();
            }
        }

        /// <summary>
        /// Maps a point between two coordinate systems through Snap's MapCsysToCsys.
        /// </summary>
        public static Position Map(Position origin, NXOpen.CoordinateSystem fromCsys, NXOpen.CoordinateSystem toCsys) => Snap.NX.CoordinateSystem.MapCsysToCsys(origin, fromCsys, toCsys);

        /// <summary>
        /// The vector form maps a direction between the two coordinate systems through the same
        /// Snap call.
        /// </summary>
        public static Vector Map(Vector vector, NXOpen.CoordinateSystem fromCsys, NXOpen.CoordinateSystem toCsys) => Snap.NX.CoordinateSystem.MapCsysToCsys(vector, fromCsys, toCsys);

        /// <summary>
        /// Builds two temporary coordinate systems, one at the component's placement and one
        /// absolute, and maps the position from absolute into component coordinates. Example: for a
        /// component at (10,0,0) with identity orientation, absolute (12,0,0) maps to (2,0,0).
        /// </summary>
        public static Position Map(Part part, Component component, Position origin)
        {
            var componentCsys = CoordinateSystem(component._OwningPart(), component, true);
            var absoluteCsys = AbsoluteCoordinateSystem(component._OwningPart(), true);
            return Map(origin, absoluteCsys, componentCsys);
        }

        /// <summary>
        /// A vector carries no position, so only the orientation matters. Example: for a component
        /// rotated 90° about Z, absolute +X becomes (0,−1,0) in component coordinates.
        /// </summary>
        public static Vector Map(Part part, Component component, Vector vector)
        {
            var componentCsys = CoordinateSystem(component._OwningPart(), component, true);
            var absoluteCsys = AbsoluteCoordinateSystem(component._OwningPart(), true);
            return Map(vector, absoluteCsys, componentCsys);
        }

        public static Snap.Geom.Surface.Plane Map(Part part, Component component, Plane plane)
        {
            // The plane's origin maps as a point and its normal as a vector; each Map call creates
            // its own pair of temporary coordinate systems.
            var position = Map(part, component, plane.Origin);
            var vector = Map(part, component, plane.Normal);
            return new Plane(position, vector);
        }

        /// <summary>
        /// Mirrors a datum Csys across the plane through the given origin with the given normal
        /// </summary>
        public static DatumCsys Mirror(DatumCsys datumCsys, Position origin, Vector vector) => Mirror(datumCsys, new Plane(origin, vector));

        /// <summary>
        /// Creates a new datum Csys mirrored across the given plane
        /// </summary>
        public static DatumCsys Mirror(DatumCsys datumCsys, Plane reflectionPlane)
        {
            // Read the coordinate system of the original
            var builder = datumCsys._OwningPart().Features.CreateDatumCsysBuilder(datumCsys);
            NXOpen.CartesianCoordinateSystem originalCsys;
            using (new Utilities.Destroyer(builder))
            {
                // The builder opened on the existing feature is used only to read its Csys and is
                // disposed without a Commit.
                originalCsys = builder.Csys;
            }

            // The Csys overload of Mirror returns a non-temporary coordinate system, which the new
            // feature then uses.
            var mirroredCsys = Mirror(originalCsys, reflectionPlane);

            // New datum csys
            builder = datumCsys._OwningPart().Features.CreateDatumCsysBuilder(null);
            using (new Utilities.Destroyer(builder))
            {
                builder.Csys = mirroredCsys;
                // The original datum Csys is left in place; a separate feature is committed from
                // the mirrored Csys.
                return (DatumCsys)builder.Commit();
            }
        }

        /// <summary>
        /// Mirrors a component across the plane through the given origin with the given normal
        /// </summary>
        public static Component Mirror(Component originalComponent, Position origin, Vector vector) => Mirror(originalComponent, new Plane(origin, vector));

        /// <summary>
        /// Adds a new instance of the component's part placed at the mirrored location
        /// </summary>
        public static Component Mirror(Component originalComponent, Plane reflectionPlane)
        {
            var transform = Snap.Geom.Transform.CreateReflection(reflectionPlane);
            // The origin is reflected as a point, while the orientation goes through the
            // Orientation overload, which swaps the mirrored axes.
            var origin = originalComponent._Origin().Copy(transform);
            var orientation = Mirror(originalComponent._Orientation(), reflectionPlane);
            PartLoadStatus loadStatus;
            // A new instance of the same prototype is added to the original's owning assembly,
            // with the original's name and layer and the Entire Part reference set. The explicit
            // cast throws if the prototype is not a Part.
            return originalComponent._OwningPart().ComponentAssembly.AddComponent((Part)originalComponent.Prototype, "Entire Part", originalComponent.Name, origin, orientation, originalComponent.Layer, out loadStatus);
        }

        /// <summary>
        /// Creates a coordinate system mirrored across the given plane
        /// </summary>
        public static NXOpen.CartesianCoordinateSystem Mirror(NXOpen.CartesianCoordinateSystem originalCsys, Plane reflectionPlane)
        {
            var transform = Snap.Geom.Transform.CreateReflection(reflectionPlane);
            // Position.Copy works on arrays, so the single origin is wrapped and the one result is
            // taken back out.
            var origin = Position.Copy(transform, new Position[] { originalCsys.Origin })[0];
            var orientation = Mirror((Orientation)originalCsys.Orientation.Element, reflectionPlane);
            // The matrix is created in the original Csys's part, and the CoordinateSystem overload
            // creates the new Csys in whatever part owns that matrix.
            var matrix = originalCsys._OwningPart().NXMatrices.Create(orientation);
            return CoordinateSystem(origin, matrix, false);
        }

        /// <summary>
        /// Mirrors an orientation across the given plane
        /// </summary>
        public static Orientation Mirror(Orientation originalOrientation, Plane reflectionPlane)
        {
            var transform = Snap.Geom.Transform.CreateReflection(reflectionPlane);
            var mirroredAxisY = originalOrientation.AxisY.Copy(transform);
            var mirroredAxisX = originalOrientation.AxisX.Copy(transform);
            // A reflection reverses handedness, and passing the mirrored axes in swapped order
            // reverses it again, so X and Y trade roles. Example: mirroring the identity across
            // the YZ plane gives mirrored X (−1,0,0) and Y (0,1,0). The new X is then (0,1,0) and
            // the new Y is (−1,0,0), whose cross product (0,0,1) is the original Z reflected.
            return new Orientation(mirroredAxisY, mirroredAxisX);
        }

        /// <summary>
        /// Reflection transform across the plane through the given origin with the given normal
        /// </summary>
        public static Snap.Geom.Transform MirrorTransform(Position origin, Vector vector) => MirrorTransform(new Plane(origin, vector));

        /// <summary>
        /// Reflection transform across the given plane
        /// </summary>
        public static Snap.Geom.Transform MirrorTransform(Plane reflectionPlane) => Snap.Geom.Transform.CreateReflection(reflectionPlane);

        /// <summary>
        /// Mirrors a block across the plane through the given origin with the given normal, either as a new block or by editing the block
        /// </summary>
        public static void Mirror(TransformType type, Block block, Position origin, Vector vector)
        {
            // These session-wide settings are applied before building, so the update after Commit
            // does not stop on errors or warnings and accepts failures.
            Globals.TheSession.Preferences.Modeling.InterruptUpdateOnError = false;
            Globals.TheSession.Preferences.Modeling.InterruptUpdateOnWarning = false;
            Globals.TheSession.UpdateManager.SetDefaultUpdateFailureAction(NXOpen.Update.FailureOption.AcceptAll);

            // The plane feeds the orientation mirror and the transform feeds the origin; both come
            // from the same origin and normal.
            var reflectionPlane = new Plane(origin, vector);
            var transform = MirrorTransform(origin, vector);

            BlockFeatureBuilder builder;
            switch (type)
            {
                // Copy starts a builder for a new block, while Move opens one on the given block
                // so that Commit edits it. Any other enum value throws
                // ArgumentOutOfRangeException.
                case TransformType.Copy:
                    builder = block._OwningPart().Features.CreateBlockFeatureBuilder(null);
                    break;
                case TransformType.Move:
                    builder = block._OwningPart().Features.CreateBlockFeatureBuilder(block);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }

            using (new Utilities.Destroyer(builder))
            {
                // The origin and the three expressions are read from the block itself, because
                // the Copy builder starts empty.
                var mirroredOrigin = Position.Copy(transform, new Position[] { block._Origin() })[0];
                var length = block._LengthString();
                var width = block._WidthString();
                var height = block._HeightString();
                // Width and length swap places because the mirrored orientation's X is the
                // reflected Y. Example: a block 10 long in X and 4 wide in Y, mirrored across the
                // YZ plane, is rebuilt with length 4 along the new X (0,1,0) and width 10 along
                // the new Y (−1,0,0). Measured from the mirrored corner, that covers the reflected
                // block.
                builder.SetOriginAndLengths(mirroredOrigin, width, length, height);

                var mirroredOrientation = Mirror(block._Orientation(), reflectionPlane);
                builder.SetOrientation(mirroredOrientation.AxisX, mirroredOrientation.AxisY);

                _ = builder.Commit();
                // Globals.Update runs inside the using block, before the builder's Destroyer is
                // disposed.
                Globals.Update();
            }
        }

        /// <summary>
        /// Touch Constraint
        /// </summary>
        public static ComponentConstraint TouchConstraint(Part part, NXObject objectInPart, NXObject occurrence) => ComponentConstraint(part, Constraint.Type.Touch, Constraint.Alignment.ContraAlign, null, objectInPart, occurrence);

        /// <summary>
        /// Align Constraint
        /// </summary>
        public static ComponentConstraint AlignConstraint(Part part, NXObject objectInPart, NXObject occurrence) => ComponentConstraint(part, Constraint.Type.Touch, Constraint.Alignment.CoAlign, null, objectInPart, occurrence);

        /// <summary>
        /// Parallel Constraint
        /// </summary>
        public static ComponentConstraint ParallelConstraint(Part part, NXObject objectInPart, NXObject occurrence) => ComponentConstraint(part, Constraint.Type.Parallel, objectInPart, occurrence);

        /// <summary>
        /// Perpendicular Constraint
        /// </summary>
        public static ComponentConstraint PerpendicularConstraint(Part part, NXObject objectInPart, NXObject occurrence) => ComponentConstraint(part, Constraint.Type.Perpendicular, objectInPart, occurrence);

        /// <summary>
        /// Type Constraint
        /// </summary>
        public static ComponentConstraint TypeConstraint(Part part, NXObject objectInPart, NXObject occurrence, Constraint.Type type) => ComponentConstraint(part, type, objectInPart, occurrence);

        /// <summary>
        /// Fixed Constraint
        /// </summary>
        public static ComponentConstraint FixConstraint(Part part, NXObject nxObject) => ComponentConstraint(part, Constraint.Type.Fix, nxObject);

        /// <summary>
        /// Constraint Reference
        /// </summary>
        public static NXOpen.Positioning.ConstraintReference ConstraintReference(NXOpen.Positioning.ComponentConstraint componentConstraint, NXObject nxObject) => nxObject.IsOccurrence ? componentConstraint.CreateConstraintReference(nxObject.OwningComponent, nxObject, false, false, false) : componentConstraint.CreateConstraintReference(nxObject.OwningPart.ComponentAssembly, nxObject, false, false, false);

        /// <summary>
        /// Concentric Constraint
        /// </summary>
        public static ComponentConstraint ConcentricConstraint(Part part, NXObject nxObject1, NXObject nxObject2)
        {
            NXOpen.Positioning.ComponentPositioner posn;
            posn = part.ComponentAssembly.Positioner;
            posn.ClearNetwork();
            posn.BeginAssemblyConstraints();

            var network = posn.EstablishNetwork();
            NXOpen.Positioning.ComponentNetwork componentNetwork;
            componentNetwork = (NXOpen.Positioning.ComponentNetwork)network;

            try
            {
                // Unlike the Align helper, no primary arrangement is set before the network is
                // used.
                network.MoveObjectsState = true;
                componentNetwork.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Existing;

                NXOpen.Positioning.Constraint constraint = posn.CreateConstraint(true);
                NXOpen.Positioning.ComponentConstraint componentConstraint2 = (NXOpen.Positioning.ComponentConstraint)constraint;
                componentConstraint2.ConstraintType = NXOpen.Positioning.Constraint.Type.Concentric;

                // Create References
                ConstraintReference(componentConstraint2, nxObject1);
                // References go through ConstraintReference, which uses the owning component for
                // an occurrence and the part's assembly otherwise. Its return value is not kept.
                ConstraintReference(componentConstraint2, nxObject2);

                // Solve
                componentNetwork.Solve();
                // The constraint is returned from try, so the finally clears the network, deletes
                // non-persistent constraints and ends the session before the caller gets it. The
                // same cleanup runs when Solve throws.
                return componentConstraint2;
            }
            finally
            {
                posn.ClearNetwork();
                posn.DeleteNonPersistentConstraints();
                posn.EndAssemblyConstraints();
            } 
        }

        /// <summary>
        /// Distance Constraint
        /// </summary>
        public static ComponentConstraint DistanceConstraint(Part workPart, string distance, NXObject nonMovableObject, NXObject movableObject)
        {
            NXOpen.Positioning.ComponentPositioner positioner1;
            positioner1 = workPart.ComponentAssembly.Positioner;
            // Setup, solve and cleanup follow ConcentricConstraint, except that ClearNetwork and
            // BeginAssemblyConstraints also sit inside the try.
            try
            {
                positioner1.ClearNetwork();

                positioner1.BeginAssemblyConstraints();
                var network = positioner1.EstablishNetwork();

                NXOpen.Positioning.ComponentNetwork componentNetwork1;
                componentNetwork1 = (NXOpen.Positioning.ComponentNetwork)network;
                componentNetwork1.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Existing;
                network.MoveObjectsState = true;

                NXOpen.Positioning.Constraint constraint1 = positioner1.CreateConstraint(true);
                NXOpen.Positioning.ComponentConstraint componentConstraint1 = (NXOpen.Positioning.ComponentConstraint)constraint1;
                componentConstraint1.ConstraintType = NXOpen.Positioning.Constraint.Type.Distance;

                // Create References
                ConstraintReference(componentConstraint1, nonMovableObject);
                // The non-movable object is referenced first, the reverse of the Distance helper
                // above. The distance expression, such as "25", is set only after both references
                // exist.
                ConstraintReference(componentConstraint1, movableObject);
                componentConstraint1.Expression.RightHandSide = distance;


                network.Solve();
                return componentConstraint1;
            }
            finally
            {
                positioner1.ClearNetwork();
                positioner1.DeleteNonPersistentConstraints();
                positioner1.EndAssemblyConstraints();
            }
        }

        /// <summary>
        /// Angle Constraint
        /// </summary>
        public static ComponentConstraint AngleConstraint(Part workPart, string angle, NXObject nonMovableObject, NXObject movableObject)
        {
            NXOpen.Positioning.ComponentPositioner positioner1;
            positioner1 = workPart.ComponentAssembly.Positioner;
            try
            {
                positioner1.ClearNetwork();

                positioner1.BeginAssemblyConstraints();
                var network = positioner1.EstablishNetwork();

                NXOpen.Positioning.ComponentNetwork componentNetwork1;
                componentNetwork1 = (NXOpen.Positioning.ComponentNetwork)network;
                componentNetwork1.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Existing;
                network.MoveObjectsState = true;

                NXOpen.Positioning.Constraint constraint1 = positioner1.CreateConstraint(true);
                NXOpen.Positioning.ComponentConstraint componentConstraint1 = (NXOpen.Positioning.ComponentConstraint)constraint1;
                componentConstraint1.ConstraintType = NXOpen.Positioning.Constraint.Type.Angle;

                // Create References
                ConstraintReference(componentConstraint1, nonMovableObject);
                ConstraintReference(componentConstraint1, movableObject);
                // The angle is an expression string, such as "90", written after both references,
                // as in DistanceConstraint.
                componentConstraint1.Expression.RightHandSide = angle;


                network.Solve();
                return componentConstraint1;
            }
            finally
            {
                positioner1.ClearNetwork();
                positioner1.DeleteNonPersistentConstraints();
                positioner1.EndAssemblyConstraints();
            }
        }

        /// <summary>
        /// Component Constraint
        /// </summary>
        public static ComponentConstraint ComponentConstraint(Part part, NXOpen.Positioning.Constraint.Type constraintType, params NXObject[] constraintObjects) => ComponentConstraint(part, constraintType, alignmentType: NXOpen.Positioning.Constraint.Alignment.CoAlign, expressionValue: null, constraintObjects: constraintObjects);

        /// <summary>
        /// Component Constraint
        /// </summary>
        public static ComponentConstraint ComponentConstraint(Part part, NXOpen.Positioning.Constraint.Type constraintType, NXOpen.Positioning.Constraint.Alignment? alignmentType = null, string expressionValue = null, params NXObject[] constraintObjects)
        {
            NXOpen.Positioning.ComponentPositioner positioner1;
            positioner1 = part.ComponentAssembly.Positioner;
            positioner1.ClearNetwork();

            // BeginAssemblyConstraints runs before try, so the finally that ends the session
            // covers only the steps after it.
            positioner1.BeginAssemblyConstraints();
            try
            {
                var network = positioner1.EstablishNetwork();

                NXOpen.Positioning.ComponentNetwork componentNetwork1;
                componentNetwork1 = (NXOpen.Positioning.ComponentNetwork)network;
                network.MoveObjectsState = true;
                componentNetwork1.NetworkArrangementsMode = NXOpen.Positioning.ComponentNetwork.ArrangementsMode.Existing;

                NXOpen.Positioning.Constraint constraint1 = positioner1.CreateConstraint(true);
                NXOpen.Positioning.ComponentConstraint componentConstraint1 = (NXOpen.Positioning.ComponentConstraint)constraint1;
                componentConstraint1.ConstraintType = constraintType;

                // A null alignment leaves the constraint's alignment untouched. The params
                // overload above always passes CoAlign, while the Touch and Align shortcuts pass
                // ContraAlign and CoAlign.
                if (alignmentType != null) componentConstraint1.ConstraintAlignment = alignmentType.Value;

                // Create References
                foreach (NXObject nxObject in constraintObjects) ConstraintReference(componentConstraint1, nxObject);
                // References are created in array order, and an empty array adds none. A null
                // expression leaves the constraint's expression untouched.
                if (expressionValue != null) componentConstraint1.Expression.RightHandSide = expressionValue;

                network.Solve();
                return componentConstraint1;
            }
            finally
            {
                // Cleanup here deletes non-persistent constraints and ends the session before
                // clearing the network, the reverse of the order used in the other constraint
                // helpers.
                positioner1.DeleteNonPersistentConstraints();
                positioner1.EndAssemblyConstraints();
                positioner1.ClearNetwork();
            }
        }

        /// <summary>
        /// Chooses how the block Mirror works: Copy commits a new mirrored block, and Move edits
        /// the given block in place.
        /// </summary>
        public enum TransformType
        {
            Copy,
            Move
        }
    }
}
