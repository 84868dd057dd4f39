/*
 * Extension helpers for a clone-assembly workflow in NX. They constrain components by angle and
 * distance, subtract _IsShcs tool bodies from a workpiece, delete fasteners of the unwanted unit
 * system, place a press layout component, link strip-control expressions, and set layer display.
 * ConstrainAngle and ConstrainDistance share one sequence: a persistent constraint is built and
 * solved in one network, then moved into a fresh network where its expression is set and it is
 * solved again with objects moved. ConstrainPress1 builds on ConstrainAngle and on expressions in
 * the strip-control part named from the folder's CustomerNumber. _SetLayerStates later moves every
 * displayed constraint of the display part to layer 256, including those the constrain methods put
 * on 253, and several methods change the session's display or work part.
 */
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;
using System;
using System.Collections.Generic;
using System.Linq;
using static TalvaZa.Globals;

namespace TalvaZa.UFuncs.CloneAssembly
{
    public static class Extensions
    {
        /// <summary>
        /// Creates a persistent angle constraint between object1 and object2 on the child and
        /// object3 in the child's owning assembly, drives its value from the angle text, and leaves
        /// the child moved to the solved position. The constraint is left on layer 253.
        /// </summary>
        public static void ConstrainAngle(this Component child, DisplayableObject object1, DisplayableObject object2, DisplayableObject object3, string angle)
        {
            var componentPositioner = child.OwningPart.ComponentAssembly.Positioner;

            // Any network still present on the positioner is cleared before the constraint session
            // begins, so the new network starts empty.
            componentPositioner.ClearNetwork();

            componentPositioner.BeginAssemblyConstraints();

            var network = componentPositioner.EstablishNetwork();

            var componentNetwork = (ComponentNetwork)network;

            componentNetwork.DisplayComponent = null;
            componentNetwork.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;

            // The true argument asks for a persistent constraint, which is why it survives the
            // DeleteNonPersistentConstraints call near the end.
            var constraint = componentPositioner.CreateConstraint(true);

            var componentConstraint = (ComponentConstraint)constraint;

            componentConstraint.ConstraintType = NXOpen.Positioning.Constraint.Type.Angle;

            componentConstraint.CreateConstraintReference(child, object1, false, false, false);
            componentConstraint.CreateConstraintReference(child, object2, false, false, false);

            // This third reference is made against the owning assembly instead of the child, and
            // the fix hint marks it as the stationary side, so solving moves the child rather than
            // object3.
            var constraintReference2 = componentConstraint.CreateConstraintReference(child.OwningPart.ComponentAssembly, object3, false, false, false);

            constraintReference2.SetFixHint(true);

            // The expression is captured now because its right-hand side is only set after the
            // constraint has been moved into the second network.
            var expression = componentConstraint.Expression;

            componentNetwork.Solve();
            componentPositioner.ClearNetwork();

            // The first network is queued for deletion on the next update and is not reused; a new
            // network is established below.
            Globals.TheSession.UpdateManager.AddToDeleteList(componentNetwork);

            var network2 = componentPositioner.EstablishNetwork();

            var componentNetwork2 = (ComponentNetwork)network2;

            componentNetwork2.DisplayComponent = null;
            componentNetwork2.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;

            componentNetwork2.AddConstraint(componentConstraint);

            // The angle is expression text, not a number: ConstrainPress1 passes text such as
            // "N-strip-control"::Press1Rotate, which keeps the angle tied to the expression in
            // that part.
            expression.RightHandSide = angle;

            componentNetwork2.Solve();
            // With MoveObjectsState set, the positions found by this second solve are applied to
            // the component.
            componentNetwork2.MoveObjectsState = true;

            componentPositioner.ClearNetwork();

            Globals.TheSession.UpdateManager.AddToDeleteList(componentNetwork2);

            // Only non-persistent constraints are removed here; the constraint built above stays
            // in the assembly, and the arrangement and constraint session are then reset and
            // closed.
            componentPositioner.DeleteNonPersistentConstraints();

            componentPositioner.PrimaryArrangement = null;

            componentPositioner.EndAssemblyConstraints();

            // The displayed constraint is wrapped through Snap by its tag so its layer can be set
            // to 253.
            Snap.NX.NXObject.Wrap(componentConstraint.GetDisplayedConstraint().Tag).Layer = 253;
        }

        /// <summary>
        /// Same two-network sequence as ConstrainAngle, but for a distance constraint, and the
        /// constraint is returned to the caller.
        /// </summary>
        public static ComponentConstraint ConstrainDistance(Component child, DisplayableObject movableObject, DisplayableObject nonMovableObject, string distance)
        {
            var componentPositioner = child.OwningPart.ComponentAssembly.Positioner;

            componentPositioner.ClearNetwork();

            componentPositioner.BeginAssemblyConstraints();

            var network = componentPositioner.EstablishNetwork();

            var componentNetwork = (ComponentNetwork)network;

            componentNetwork.DisplayComponent = null;
            componentNetwork.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;

            var constraint = componentPositioner.CreateConstraint(true);

            var componentConstraint = (ComponentConstraint)constraint;

            componentConstraint.ConstraintType = NXOpen.Positioning.Constraint.Type.Distance;

            var constraintReference1 = componentConstraint.CreateConstraintReference(child, movableObject, false, false, false);

            // The help point on the movable reference is the fixed position (0, 0, 1), whatever
            // geometry movableObject is.
            constraintReference1.HelpPoint = new Snap.Position(0, 0, 1);

            var constraintReference2 = componentConstraint.CreateConstraintReference(child.OwningPart.ComponentAssembly, nonMovableObject, false, false, false);

            constraintReference2.SetFixHint(true);

            var expression = componentConstraint.Expression;

            componentNetwork.Solve();
            componentPositioner.ClearNetwork();

            Globals.TheSession.UpdateManager.AddToDeleteList(componentNetwork);

            var network2 = componentPositioner.EstablishNetwork();

            var componentNetwork2 = (ComponentNetwork)network2;

            componentNetwork2.DisplayComponent = null;
            componentNetwork2.NetworkArrangementsMode = ComponentNetwork.ArrangementsMode.Existing;

            componentNetwork2.AddConstraint(componentConstraint);

            expression.RightHandSide = distance;

            componentNetwork2.Solve();
            componentNetwork2.MoveObjectsState = true;

            componentPositioner.ClearNetwork();

            Globals.TheSession.UpdateManager.AddToDeleteList(componentNetwork2);

            componentPositioner.DeleteNonPersistentConstraints();

            componentPositioner.PrimaryArrangement = null;

            componentPositioner.EndAssemblyConstraints();

            Snap.NX.NXObject.Wrap(componentConstraint.GetDisplayedConstraint().Tag).Layer = 253;

            // The constraint is returned so callers can keep working with it after the positioning
            // session has ended.
            return componentConstraint;
        }

        /// <summary>
        /// Subtracts the SHORT-TAP solid body of each unsuppressed _IsShcs child from the first
        /// body on layer 1, one boolean feature per tool. The try covers the whole loop, so one
        /// failing child ends processing of the rest, and the exception is only printed with the
        /// part's leaf name.
        /// </summary>
        public static void SubtractHandlingHoles(this Part part)
        {
            try
            {
                // Parts without a root component have no children to use as tools, so the method
                // returns without change.
                if (part._RootComponentOrNull() == null)
                {
                    return;
                }

                // Only the first body on layer 1 is the target. Other bodies on that layer and
                // bodies on other layers are never cut.
                var workpieceBodyOrNull = part.Bodies.ToArray().FirstOrDefault(body => body.Layer == 1);

                if (workpieceBodyOrNull == null)
                {
                    return;
                }

                foreach (Component handlingHoleToolComponent in part._RootComponent().GetChildren())
                {
                    if (handlingHoleToolComponent.IsSuppressed) continue;

                    if (handlingHoleToolComponent._IsShcs() == false) continue;

                    // A prototype that is not a Part is not loaded. Its file name is asked for
                    // through the UF layer and loaded, and children with a null or empty name are
                    // skipped.
                    if (!(handlingHoleToolComponent.Prototype is Part))
                    {
                        string handlingHoleToolPartFilePath;

                        TheUFSession.Assem.AskPartNameOfChild(handlingHoleToolComponent._InstanceTag(), out handlingHoleToolPartFilePath);

                        if (handlingHoleToolPartFilePath == null) continue;

                        if (handlingHoleToolPartFilePath == string.Empty) continue;

                        FindOrLoadPart(handlingHoleToolPartFilePath);
                    }

                    // Display and work part are set inside the loop, after any load, so the linked
                    // body and boolean features below are created in this part.
                    Globals._DisplayPart = part;
                    Globals._WorkPart = part;

                    // The SHORT-TAP reference set is applied inside the ReferenceSetReset scope,
                    // and the continue on a missing solid body still disposes that scope.
                    using (new ReferenceSetReset(new[] { handlingHoleToolComponent }))
                    {
                        handlingHoleToolComponent._ReferenceSet("SHORT-TAP");

                        var handlingHoleToolBodyOrNull = handlingHoleToolComponent._SolidBodyOrNull();

                        if (handlingHoleToolBodyOrNull == null) continue;

                        // The tool body is linked into this part, and the dumb body rule collects
                        // exactly the extracted bodies as the subtract tools.
                        var extractBodyBuilder = handlingHoleToolBodyOrNull._CreateLinkedBody();

                        var bodyToolCollector = _DisplayPart.ScCollectors.CreateCollector();

                        var bodyCollectorRule = _DisplayPart.ScRuleFactory.CreateRuleBodyDumb(extractBodyBuilder.GetBodies());

                        bodyToolCollector.ReplaceRules(new[] { bodyCollectorRule }, false);

                        var booleanBuilder = _DisplayPart.Features.CreateBooleanBuilderUsingCollector(null);

                        // Destroy sits in a finally so the builder is released even when Commit
                        // throws; that exception then reaches the outer catch and stops the loop.
                        try
                        {
                            booleanBuilder.ToolBodyCollector = bodyToolCollector;

                            booleanBuilder.Target = workpieceBodyOrNull;

                            booleanBuilder.Operation = NXOpen.Features.Feature.BooleanType.Subtract;

                            booleanBuilder.Commit();
                        }
                        finally
                        {
                            booleanBuilder.Destroy();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ex._PrintException(part.Leaf);
            }
        }

        /// <summary>
        /// Loads six library fastener parts, then deletes every fastener child of the root
        /// component whose unit system differs from unitToKeep, along with its displayed
        /// constraints, and saves the part. Any exception is printed with the leaf name, and in
        /// that case the part is not saved.
        /// </summary>
        public static void DeleteFasteners(this Part part, Part.Units unitToKeep)
        {
            try
            {
                FindOrLoadPart(@"G:\0Library\Fasteners\Metric\SocketHeadCapScrews\020\20mm-shcs-070.prt");
                FindOrLoadPart(@"G:\0Library\Fasteners\Metric\Dowels\20mm-dwl-050.prt");
                FindOrLoadPart(@"G:\0Library\Fasteners\English\SocketHeadCapScrews\0750\0750-shcs-275.prt");
                FindOrLoadPart(@"G:\0Library\Fasteners\English\Dowels\0750-dwl-200.prt");
                FindOrLoadPart(@"G:\0Library\Fasteners\Metric\SocketHeadCapScrews\036\36mm-shcs-100.prt");
                FindOrLoadPart(@"G:\0Library\Fasteners\English\SocketHeadCapScrews\1500\1500-shcs-500.prt");

                var fastenersToDelete = new List<Component>();

                foreach (Component child in part._RootComponent().GetChildren())
                {
                    if (child._IsFastener() == false) continue;

                    // Units are judged only by "mm" in DisplayName. With Millimeters, a child
                    // named with "mm" is kept and others are deleted; with Inches, it is the
                    // reverse. Any other unit value deletes nothing.
                    switch (unitToKeep)
                    {
                        case Part.Units.Millimeters:
                            if (child.DisplayName.Contains("mm")) continue;
                            break;
                        case Part.Units.Inches:
                            if (child.DisplayName.Contains("mm") == false) continue;
                            break;
                        default:
                            continue;
                    }

                    fastenersToDelete.Add(child);
                }

                // Each fastener's displayed constraints are deleted before the components
                // themselves are deleted.
                foreach (Component fastenerToDelete in fastenersToDelete) fastenerToDelete._AskDisplayedConstraints()._Delete();

                fastenersToDelete._Delete();

                part._Save();
            }
            catch (Exception ex)
            {
                ex._PrintException(part.Leaf);
            }
        }

        /// <summary>
        /// Adds layoutFile as component "Press-" + opNumString on layer 254 and ties its placement,
        /// rotation and suppression to PressN expressions of the strip-control part. A construction
        /// plane offset from XZ0 by PressNY holds press point 1 at distance 0. The point's distance
        /// to YZ0 is PressNX, the press XY0 plane is aligned to the assembly's XY0, and the
        /// rotation comes from PressNRotate.
        /// </summary>
        public static void ConstrainPress1(this Part assembly000, IGFolder folder, string layoutFile, string opNumString)
        {
            // Parsing drops leading zeros: opNumString "01" gives the component name "Press-01"
            // but expression names such as Press1Y. Text that is not a number makes int.Parse
            // throw.
            var opNumInt = int.Parse(opNumString);

            var pressComponent = assembly000._AddComponent(layoutFile, "Entire Part", "Press-" + opNumString, 254);

            var stripControlComponentName = folder.CustomerNumber + "-strip-control";

            var datumPlaneXZ0 = assembly000._DatumPlaneXZ0();

            // Builds interpart expression text: with CustomerNumber N and op 1, this is
            // "N-strip-control"::Press1Y, the offset of the construction plane from XZ0.
            var distanceValuePressXZRaisedY = $@"""{stripControlComponentName}""::Press{opNumInt}Y";

            var constructionDatumPlane = datumPlaneXZ0._CreateConstrainedDatumPlaneFeature(distanceValuePressXZRaisedY).DatumPlane;

            constructionDatumPlane._Layer(255);

            var pressPoint1 = (Point)pressComponent.FindObject("PROTO#.Features|DATUM_CSYS(0)|POINT 1");

            // A distance of 0 puts press point 1 on the construction plane, so the press's Y
            // position follows the PressNY expression through the plane's offset.
            var pressPtToConstructionPlaneDistance = Create.Distance(pressPoint1, constructionDatumPlane, 0);

            var datumPlaneYZ0 = assembly000._DatumPlaneYZ0();

            var distanceValuePressYZPlaneX = $@"""{stripControlComponentName}""::Press{opNumInt}X";

            var pressPtToYZPlaneDistance = Create.Distance(pressPoint1, datumPlaneYZ0, distanceValuePressYZPlaneX);

            var datumPlaneXY0 = ((Part)pressComponent.Prototype)._DatumPlaneXY0();

            // FindOccurrence maps the prototype's XY0 datum plane to its occurrence under this
            // component, which is what assembly constraints reference.
            var pressDPXYOccurrence = (DatumPlane)pressComponent.FindOccurrence(datumPlaneXY0);

            var datumPlaneXY0In000 = assembly000._DatumPlaneXY0();

            var alignPressDatumPlaneXYToStripDatumPlaneXY = Create.Align(pressDPXYOccurrence, datumPlaneXY0In000);

            var pressDatumAxisZOccurrence = pressComponent._DatumAxisZ0();

            var datumPlaneXZ0Prototype = (Part)pressComponent.Prototype;

            var pressDPXZOccurrence = pressComponent.FindOccurrence(datumPlaneXZ0Prototype._DatumPlaneXZ0()) as DatumPlane;

            // The press Z axis and its XZ plane are the movable references, and the construction
            // plane is the fixed one in ConstrainAngle.
            pressComponent.ConstrainAngle(pressDatumAxisZOccurrence, pressDPXZOccurrence, constructionDatumPlane, $@"""{stripControlComponentName}""::Press{opNumInt}Rotate");

            // Suppression in the active arrangement is driven by the SuppressPressN expression, so
            // the press can be switched on or off from the strip-control part.
            assembly000.ComponentAssembly.SuppressComponents(new[] { pressComponent }, new[] { assembly000.ComponentAssembly.ActiveArrangement }, $@"""{stripControlComponentName}""::SuppressPress{opNumInt}");

            // The BODY reference set is only applied when the suppression expression left the
            // component active.
            if (pressComponent.IsSuppressed == false) pressComponent._ReferenceSet("BODY");
        }

        /// <summary>
        /// Runs two interpart-expression builders against the strip-control seed part, each given
        /// its expressions paired with null values. The first handles SuppressPress1 to
        /// SuppressPress10, and the second handles the press placement expressions listed below.
        /// Update pending is turned off before the second pass, and Update() is called at the end.
        /// </summary>
        public static void LinkWithStripControl1(this Part part)
        {
            var suppressBuilder = part.Expressions.CreateInterpartExpressionsBuilder();

            using (new Destroyer(suppressBuilder))
            {
                // The count is fixed at 10, so names SuppressPress1 to SuppressPress10 are looked
                // up through i + 1.
                var numberOfPresses = 10;

                var expressionsToNotLink = new Expression[numberOfPresses];

                var expressionValuesToNotLink = new string[numberOfPresses];

                var suppressStripControlPart = FindOrLoadPart(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");

                for (var i = 0; i < numberOfPresses; i++)
                {
                    expressionsToNotLink[i] = suppressStripControlPart.Expressions.FindObject($@"SuppressPress{i + 1}");
                    expressionValuesToNotLink[i] = null;
                }

                suppressBuilder.SetExpressions(expressionsToNotLink, expressionValuesToNotLink);

                suppressBuilder.Commit();
            }

            // These 50 names are X, Y, Z, Rotate and ShutHeight for presses 1 to 10, listed in no
            // particular order.
            var expressionNames = new[]
            {
                "Press2Z",
                "Press3Rotate",
                "Press2Rotate",
                "Press5Y",
                "Press9Z",
                "Press1ShutHeight",
                "Press3Z",
                "Press2Y",
                "Press4X",
                "Press7Y",
                "Press10Rotate",
                "Press8Rotate",
                "Press9Rotate",
                "Press6Z",
                "Press5X",
                "Press9ShutHeight",
                "Press8X",
                "Press10ShutHeight",
                "Press7Z",
                "Press3Y",
                "Press6Rotate",
                "Press7ShutHeight",
                "Press9Y",
                "Press10Y",
                "Press4ShutHeight",
                "Press3ShutHeight",
                "Press8ShutHeight",
                "Press10X",
                "Press7X",
                "Press5Z",
                "Press5ShutHeight",
                "Press6X",
                "Press6ShutHeight",
                "Press4Rotate",
                "Press3X",
                "Press4Y",
                "Press5Rotate",
                "Press2X",
                "Press6Y",
                "Press8Y",
                "Press7Rotate",
                "Press8Z",
                "Press9X",
                "Press1Z",
                "Press1X",
                "Press1Y",
                "Press1Rotate",
                "Press4Z",
                "Press2ShutHeight",
                "Press10Z"
            };

            TheSession.Preferences.Modeling.UpdatePending = false;

            var builder = part.Expressions.CreateInterpartExpressionsBuilder();

            var stripControlPart = FindOrLoadPart(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");

            var expressions = new List<Expression>();

            var expressionValues = new List<string>();

            foreach (var expressionName in expressionNames)
            {
                var expression = stripControlPart._FindExpressionOrNull(expressionName);

                // Names missing from the seed part are skipped here, and the builder commits with
                // whichever expressions were found.
                if (expression == null) continue;

                expressions.Add(expression);

                expressionValues.Add(null);
            }

            builder.SetExpressions(expressions.ToArray(), expressionValues.ToArray());

            builder.Commit();

            builder.Destroy();

            Update();
        }

        /// <summary>
        /// Makes part the display part, sets layer 1 as the work layer, and hides layer 255, where
        /// ConstrainPress1 puts its construction plane. It also shades the work view with edges and
        /// moves every displayed constraint in the part to layer 256, overriding the 253 set by the
        /// constrain methods.
        /// </summary>
        public static void _SetLayerStates(this Part part)
        {
            Globals._DisplayPart = part;

            Globals._DisplayPart.Layers.SetState(1, Layer.State.WorkLayer);

            Globals._DisplayPart.Layers.SetState(255, Layer.State.Hidden);

            Globals._DisplayPart.ModelingViews.WorkView.RenderingStyle = View.RenderingStyleType.ShadedWithEdges;

            foreach (DisplayedConstraint displayedConstraint in Globals._DisplayPart.DisplayedConstraints)
                displayedConstraint._Layer(256);
        }
    }
}
