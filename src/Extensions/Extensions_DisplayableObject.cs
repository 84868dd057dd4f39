/*
 * Extension methods for NX displayable objects. Layer and color changes redisplay the object
 * afterwards, and translucency is read and written through the UF object API by tag. Constraints
 * are created through a component positioner in a fixed order: clear any network, begin assembly
 * constraints, establish a component network, create and reference the constraint, solve, then
 * clear the network, remove it and end assembly constraints. _Constrain_Align with a name
 * delegates to _Constrain_Distance with a distance of "0", so both produce a Distance-type
 * constraint.
 */
using System;

using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;

namespace TalvaZa.Extensions
    {
    public static class Extensions_DisplayableObject
        {
        public static void _Layer(this DisplayableObject displayableObject, int layer) 
            {
            // There is no null check here, so a null object throws NullReferenceException on this
            // assignment; RedisplayObject follows so the graphics reflect the new layer.
            displayableObject.Layer = layer;
            displayableObject.RedisplayObject();
            }

        public static void _SetDisplayColor(this DisplayableObject displayableObject, int color) 
            {
            if (displayableObject == null) throw new ArgumentNullException(nameof(displayableObject));

            // A display modification is created per call and disposed by the using block; with
            // ApplyToAllFaces set, the color is pushed to every face of the object, and
            // ApplyToOwningParts is set as well.
            using (var mod = Session.GetSession().DisplayManager.NewDisplayModification())
                {
                mod.ApplyToAllFaces = true;
                mod.ApplyToOwningParts = true;
                mod.NewColor = color;
                mod.Apply(new[] { displayableObject });
                }

            displayableObject.RedisplayObject();
            } // method

        /// <summary>
        /// Same steps as the two-argument overload, except the caller chooses ApplyToAllFaces;
        /// passing false leaves the face colors out of the modification.
        /// </summary>
        public static void _SetDisplayColor(this DisplayableObject displayableObject, int color, bool applyToAllFaces)
            {
            if (displayableObject == null) throw new ArgumentNullException(nameof(displayableObject));

            using (var mod = Session.GetSession().DisplayManager.NewDisplayModification())
                {
                mod.ApplyToAllFaces = applyToAllFaces;
                mod.ApplyToOwningParts = true;
                mod.NewColor = color;
                mod.Apply(new[] { displayableObject });
                }

            displayableObject.RedisplayObject();
            }
        /// <summary>
        /// Reads translucency through the UF session using the object's tag and returns the value
        /// as reported, with no range check.
        /// </summary>
        public static int _GetTranslucency(this DisplayableObject displayableObject)
            {
            NXOpen.UF.UFSession.GetUFSession().Obj.AskTranslucency(displayableObject.Tag, out int translucency);
            return translucency;
            }
        /// <summary>
        /// Writes translucency by tag with no validation and, unlike the layer and color methods,
        /// no redisplay call.
        /// </summary>
        public static void _SetTranslucency(this DisplayableObject displayableObject, int translucency)
            {
            NXOpen.UF.UFSession.GetUFSession().Obj.SetTranslucency(displayableObject.Tag, translucency);
            }


        /// <summary>
        /// Runs a full assembly-constraint session on the work part. Undo marks bracket the work,
        /// and the positioner's network is cleared and bound to the arrangement named "Arrangement
        /// 1". A Touch constraint with co-alignment is then built between a datum plane found by
        /// name in the work part and one found by name in a named component, and the network is
        /// solved.
        /// </summary>
        public static DisplayedConstraint _Constrain_Align(this DatumPlane stationaryObject, DatumPlane movableObject)
            {
    Session theSession = Session.GetSession();

    Part workPart = theSession.Parts.Work;
    Part displayPart = theSession.Parts.Display;
    Session.UndoMarkId markId0 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Create Constraints with Positioning Task"); ;
    Session.UndoMarkId markId1 = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "Start");

    ComponentPositioner theAssemblyPositioner = workPart.ComponentAssembly.Positioner;
    // Clearing first drops any network left from an earlier constraint session before a new one is
    // established.
    theAssemblyPositioner.ClearNetwork();

    Arrangement theArrangement = workPart.ComponentAssembly.Arrangements.FindObject("Arrangement 1");

    theAssemblyPositioner.PrimaryArrangement = theArrangement;

        //========== Begin Assembly Constraints ==========//
    theAssemblyPositioner.BeginAssemblyConstraints();

    bool inter = theSession.Preferences.Assemblies.InterpartPositioning;
    Network dummyNetwork = theAssemblyPositioner.EstablishNetwork();
    ComponentNetwork CompNetwork = (ComponentNetwork)dummyNetwork;
    CompNetwork.MoveObjectsState = true;
    Component displayComp = null;
    
    CompNetwork.DisplayComponent = displayComp;
    CompNetwork.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;
    theSession.SetUndoMarkName(markId1, "Assembly Constraints Dialog");

    CompNetwork.MoveObjectsState = true;

    // markId2 is the mark that both DoUpdate calls below update against, and it is deleted only
    // after EndAssemblyConstraints.
    Session.UndoMarkId markId2 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints Update");

    Session.UndoMarkId markId3 = theSession.SetUndoMark(Session.MarkVisibility.Invisible, "Create Constraint");

    //==== Constraint 1 ====

    Constraint dummyConstraint = theAssemblyPositioner.CreateConstraint(true);
    ComponentConstraint fixConstraint = (ComponentConstraint)dummyConstraint;
    fixConstraint.ConstraintAlignment = Constraint.Alignment.CoAlign;
    fixConstraint.ConstraintType = Constraint.Type.Touch;
    DatumPlane datumPlane1 = (DatumPlane)workPart.Datums.FindObject("DATUM_CSYS(0) XY plane");
    ConstraintReference helpPointAnchor1 = fixConstraint.CreateConstraintReference(workPart.ComponentAssembly, datumPlane1, false, false, false);
    Point3d helpPoint1 = new Point3d(4.1988084102785024, -89.630495878217544, 11.974710455324967);
    helpPointAnchor1.HelpPoint = helpPoint1;
    Component component2 = (Component)workPart.ComponentAssembly.RootComponent.FindObject("COMPONENT 12mm-shcs-045 1");
    DatumPlane datumPlane2 = (DatumPlane)component2.FindObject("PROTO#HANDLE R-90");
    ConstraintReference helpPointAnchor2 = fixConstraint.CreateConstraintReference(component2, datumPlane2, false, false, false);
    Point3d helpPoint2 = new Point3d(98.327679621504268, 44.26656928138189, 21.98889279246516);
    helpPointAnchor2.HelpPoint = helpPoint2;
    // The fix hint is set on the component-side reference only, not on the work-part datum
    // reference.
    helpPointAnchor2.SetFixHint(true);

    CompNetwork.Solve();

    Session.UndoMarkId markId4 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints");
    // This mark is created and deleted at once; markId5 below is the one kept until after the
    // updates.
    theSession.DeleteUndoMark(markId4, null);

    Session.UndoMarkId markId5 = theSession.SetUndoMark(Session.MarkVisibility.Visible, "Assembly Constraints");

    CompNetwork.Solve();

    theAssemblyPositioner.ClearNetwork();

    // The network is queued for deletion and the update is run against markId2 before the
    // non-persistent constraints are removed; a second update then processes that removal.
    int nErrs2 = theSession.UpdateManager.AddToDeleteList(CompNetwork);

    int nErrs3 = theSession.UpdateManager.DoUpdate(markId2);

    theAssemblyPositioner.DeleteNonPersistentConstraints();

    int nErrs6 = theSession.UpdateManager.DoUpdate(markId2);

    theSession.DeleteUndoMark(markId5, null);

    theSession.SetUndoMarkName(markId1, "Assembly Constraints");

    // The primary arrangement is reset before EndAssemblyConstraints, which closes the session
    // opened by BeginAssemblyConstraints.
    theAssemblyPositioner.PrimaryArrangement = null;

    theAssemblyPositioner.EndAssemblyConstraints();

        //========== End Assembly Constraints ==========//
    theSession.DeleteUndoMark(markId2, null);

    // markId2, markId3 and markId0 are removed, while markId1, renamed "Assembly Constraints"
    // above, is left in place.
    theSession.DeleteUndoMark(markId3, null);

    theSession.DeleteUndoMark(markId0, null);

    throw new InvalidCastException();
    }

        /// <summary>
        /// Alignment is expressed as a Distance constraint of "0" with the given name, so the
        /// result is whatever _Constrain_Distance returns.
        /// </summary>
        public static DisplayedConstraint _Constrain_Align(this DisplayableObject object1, DisplayableObject object2, string name)
            {
            return _Constrain_Distance(object1, object2, "0", name);
            }

        /// <summary>
        /// Builds a named Distance constraint in the component assembly of object2's owning part
        /// and returns its displayed form. distance is an expression string; for example, "10"
        /// becomes the right-hand side of the constraint's expression.
        /// </summary>
        public static DisplayedConstraint _Constrain_Distance(this DisplayableObject object1, DisplayableObject object2, string distance, string name)
            {
            var positioner = object2._OwningPart().ComponentAssembly.Positioner;
            positioner.ClearNetwork();
            positioner.BeginAssemblyConstraints();

            var network = (ComponentNetwork)positioner.EstablishNetwork();
            network.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;
            network.MoveObjectsState = true;

            var dummyConstraint = positioner.CreateConstraint(true);
            var constraint = (ComponentConstraint)dummyConstraint;
            constraint.ConstraintType = Constraint.Type.Distance;

            // An object inside a component is referenced through that component. An object without
            // an owning component is referenced through the component assembly of object2's owning
            // part, so object2's part decides the assembly for both references.
            if (object1.OwningComponent != null)
                constraint.CreateConstraintReference(object1.OwningComponent, object1, false, false, false);
            else
                constraint.CreateConstraintReference(object2._OwningPart().ComponentAssembly, object1, false, false, false);

            if (object2.OwningComponent != null)
                constraint.CreateConstraintReference(object2.OwningComponent, object2, false, false, false);
            else
                constraint.CreateConstraintReference(object2._OwningPart().ComponentAssembly, object2, false, false, false);

            // The expression starts at "0" and the network is solved once before the constraint is
            // added. Only then is the right-hand side changed to the requested distance and solved
            // again, so the move to the target distance happens in the second solve.
            constraint.SetExpression("0");
            var expression = constraint.Expression;
            constraint.SetName(name);

            network.Solve();
            network.AddConstraint(constraint);
            expression.RightHandSide = distance;
            network.Solve();

            // The network is cleared, deleted through Snap, and the constraint session is ended
            // before the displayed constraint is fetched.
            positioner.ClearNetwork();
            Snap.NX.NXObject.Delete(network);
            positioner.EndAssemblyConstraints();

            return constraint.GetDisplayedConstraint();
            }
        }
    }
