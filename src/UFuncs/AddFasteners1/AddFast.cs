/*
 * Builds fastener geometry in an assembly and cleans up fastener parts. WaveLinkFastener
 * wave-links the single solid body of a chosen reference set into the component's owning part. Its
 * ExtractFace result is what SubtractFastener takes as the tool when subtracting from a target
 * body. In both methods the builder is committed inside a Destroyer block, so it is disposed after
 * the commit result is returned. CloseAllFastenerParts closes the loaded parts whose path lies
 * under the fastener library folder.
 */
using TalvaZa.Extensions;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using Snap;
using System;
using System.Linq;
using Part = Snap.NX.Part;

namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public static class AddFast
    {
        #region Public Methods

        /// <summary>
        /// Switches the component to the named reference set and finds that set on the prototype.
        /// It maps the set's solid body to its occurrence in this component, then commits an
        /// associative body link into the component's owning part.
        /// </summary>
        public static ExtractFace WaveLinkFastener(Component component, string referenceSet)
        {
            using (new ReferenceSetReset(component))
            {
                // The requested name is printed before the switch and the actual name after it, so
                // a switch that did not take effect shows in the info window.
                InfoWindow.WriteLine(referenceSet);
                component._ReferenceSet(referenceSet);
                InfoWindow.WriteLine(component.ReferenceSet);

                var waveLinkBuilder = component._OwningPart().BaseFeatures.CreateWaveLinkBuilder(null);

                using (new Destroyer(waveLinkBuilder))
                {
                    var extractFaceBuilder = waveLinkBuilder.ExtractFaceBuilder;
                    extractFaceBuilder.FaceOption = ExtractFaceBuilder.FaceOptionType.FaceChain;
                    waveLinkBuilder.Type = WaveLinkBuilder.Types.BodyLink;

                    // Face chain collection follows adjacent faces only within this 45 degree
                    // angle tolerance.
                    extractFaceBuilder.AngleTolerance = 45.0;

                    waveLinkBuilder.CopyThreads = false;
                    extractFaceBuilder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;
                    extractFaceBuilder.Associative = true;
                    extractFaceBuilder.MakePositionIndependent = false;
                    extractFaceBuilder.FixAtCurrentTimestamp = false;
                    extractFaceBuilder.HideOriginal = false;
                    extractFaceBuilder.InheritDisplayProperties = false;

                    var scCollector = extractFaceBuilder.ExtractBodyCollector;

                    extractFaceBuilder.CopyThreads = false;
                    extractFaceBuilder.FeatureOption = ExtractFaceBuilder.FeatureOptionType.OneFeatureForAllBodies;

                    var prototype = component._Prototype();

                    var refSet = prototype._FindReferenceSet(referenceSet);

                    // Single throws InvalidOperationException when the reference set holds no
                    // solid body or more than one.
                    var sourceBody = refSet.AskMembersInReferenceSet().OfType<Body>().Single(body => body.IsSolidBody);

                    // Converts the prototype body into its occurrence inside this component, so
                    // the link targets the placed instance.
                    var instancedBody = (Body)component.FindOccurrence(sourceBody);

                    var bodyDumbRule = component
                        ._OwningPart()
                        .ScRuleFactory
                        .CreateRuleBodyDumb(new[] { instancedBody }, true);

                    var rules = new SelectionIntentRule[] { bodyDumbRule };

                    scCollector.ReplaceRules(rules, false);

                    // ParentPart is OtherPart, so the component is given as the source occurrence
                    // the body is taken from.
                    var sources = new[] { (TaggedObject)component };
                    extractFaceBuilder.SetSourcePartOccurrences(sources);

                    return (ExtractFace)waveLinkBuilder.Commit();
                }
            }
        }

        /// <summary>
        /// Subtracts every body of the linked feature from the given target body, building the
        /// feature in the part that owns the link.
        /// </summary>
        public static BooleanFeature SubtractFastener(Body solidBodyLayer1, ExtractFace linkedBody)
        {
            var booleanBuilder = linkedBody._OwningPart().Features.CreateBooleanBuilderUsingCollector(null);

            using (new Destroyer(booleanBuilder))
            {
                var brs = booleanBuilder.BooleanRegionSelect;

                booleanBuilder.Tolerance = 0.0004;
                booleanBuilder.Operation = Feature.BooleanType.Subtract;

                var targetBody = solidBodyLayer1;
                booleanBuilder.Targets.Add(targetBody);

                brs.AssignTargets(new TaggedObject[] { targetBody });

                var scCollector = linkedBody._OwningPart().ScCollectors.CreateCollector();

                var toolBodies = new[] { linkedBody.GetBodies()[0] };

                // The tool rule covers all bodies of the linked feature, not only the first one.
                var bodyDumbRule = linkedBody._OwningPart().ScRuleFactory.CreateRuleBodyDumb(linkedBody.GetBodies(), true);

                var selectionIntentRules = new SelectionIntentRule[] { bodyDumbRule };

                scCollector.ReplaceRules(selectionIntentRules, false);
                booleanBuilder.ToolBodyCollector = scCollector;

                var targets = new[] { targetBody };

                brs.AssignTargets(targets);

                return (BooleanFeature)booleanBuilder.Commit();
            }
        }

        /// <summary>
        /// Closes every loaded part whose full path starts with the fastener library folder and
        /// reports how many were closed. Any exception is printed rather than rethrown.
        /// </summary>
        public static void CloseAllFastenerParts(Session session)
        {
            try
            {
                // Stops before anything is closed when the display part itself lies in the library
                // folder, so the display part is never among the parts closed.
                if (Snap.Globals.DisplayPart.FullPath.StartsWith(@"G:\0Library\Fasteners"))
                {
                    InfoWindow.WriteLine("You cannot run this command with a fastener as your display part.");
                    return;
                }

                // ToArray snapshots the session's parts so that closing them does not disturb the
                // enumeration. The StartsWith match is case-sensitive, so a path that differs only
                // in letter case is not matched.
                var parts = session.Parts
                    .ToArray()
                    .Where(part => part.FullPath.StartsWith(@"G:\0Library\Fasteners"))
                    .ToList();

                parts.ForEach(part => Part.Wrap(part.Tag).Close(true, true));
                InfoWindow.WriteLine("Closed " + parts.Count + " fastener files.");
            }
            catch (Exception e)
            {
                e._PrintException();
            }
        }

        #endregion Public Methods
    }
}
