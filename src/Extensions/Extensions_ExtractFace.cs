/*
 * Extension methods that read and edit extracted-face and linked-body features. Most queries open
 * an ExtractFaceBuilder on the existing feature, read or set one property, commit when setting,
 * and release the builder before returning; _ExtractFaceBuilder alone hands its builder to the
 * caller. Link data that the builder does not carry comes from UF Wave and So calls keyed by the
 * feature tag: the transform, the source part name and the broken state. Component lookup chains
 * these steps: the feature must be a linked body, its xform must exist, and the xform is then
 * resolved to a component under a given assembly occurrence.
 */
using System;
using System.Linq;
using Snap;
using NXOpen;
using NXOpen.UF;
using NXOpen.Features;
using NXOpen.Utilities;
using TalvaZa.Extensions;
using TalvaZa.Utilities;
using NXOpen.Assemblies;

namespace TalvaZa.Extensions
{
    /// <summary>
    /// Every member is a static extension that keeps no state, so each call reopens whatever
    /// builder or UF query it needs and nothing is cached between calls.
    /// </summary>
    public static class Extensions_ExtractFace
    {
        //extractFace._IsLinkedBody()
        public static bool _IsLinkedBody(this ExtractFace extractFace) =>
            extractFace.FeatureType == "LINKED_BODY";

        //deleteFace._DefiningFaces()
        public static Face[] _DefiningFaces(this DeleteFace deleteFace)
        {
            // Opens an edit builder on the existing DeleteFace feature only to read its face
            // selection; nothing is committed.
            var builder = deleteFace._OwningPart().Features.CreateDeleteFaceBuilder(deleteFace);
            try
            {
                // OfType keeps only Face objects from the collector, so any other selected object
                // type is dropped rather than failing a cast; an empty selection yields an empty
                // array.
                return builder.FaceCollector.GetObjects().OfType<Face>().ToArray();
            }
            finally
            {
                // Runs whether or not the read throws, so the builder is released on every path.
                builder.Destroy();
            }
        }

        //extractFace._XFormTagOrDefault()
        public static Tag _XFormTagOrDefault(this ExtractFace extractFace)
        {
            // Tag.Null here means the feature has no link transform; this method passes it
            // through, while _XFormTag turns it into an exception.
            UFSession.GetUFSession().Wave.AskLinkXform(extractFace.Tag, out Tag xformTag);
            return xformTag;
        }

        //extractFace._IsBroken()
        public static bool _IsBroken(this ExtractFace nxExtractFace)
        {
            UFSession.GetUFSession().Wave.IsLinkBroken(nxExtractFace.Tag, out bool broken);
            return broken;
        }

        //extractFace._FixAtCurrentTimeStamp()
        public static bool _FixAtCurrentTimeStamp(this ExtractFace nxExtractFace)
        {
            // Casts OwningPart to Part to reach its feature collection; this is a read-only query,
            // so the builder is never committed.
            var builder = ((Part)nxExtractFace.OwningPart).Features.CreateExtractFaceBuilder(nxExtractFace);
            using (new Destroyer(builder))
                return builder.FixAtCurrentTimestamp;
        }

        //extractFace._Origin()
        public static Position _Origin(this ExtractFace extractFace)
        {
            // Throws through _XFormTag when the feature has no transform, so an unlinked feature
            // never reaches the point query.
            var xFormTag = extractFace._XFormTag();
            var result = new double[3];
            // Fills the three-element array with the transform's point coordinates; the array is
            // converted to Position on return.
            UFSession.GetUFSession().So.AskPointOfXform(xFormTag, result);
            return result;
        }

        //extractFace._XFormTag()
        public static Tag _XFormTag(this ExtractFace extractFace)
        {
            var xFormTag = extractFace._XFormTagOrDefault();
            // Example: an extracted body with no link gives Tag.Null here, and the message names
            // the feature and its owning part's leaf.
            if (xFormTag == Tag.Null)
                throw new InvalidOperationException($"ExtractFace \"{extractFace.GetFeatureName()}\" in Part \"{extractFace.OwningPart.Leaf}\" is not connected to an xform.");
            return xFormTag;
        }

        //_LinkedFeatureGeomTag(extractFace)
        public static Tag _LinkedFeatureGeomTag(ExtractFace extractFace)
        {
            // Declared without this, so it is called as a plain static method; Tag.Null means no
            // linked-feature geometry is recorded for the feature.
            UFSession.GetUFSession().Wave.AskLinkedFeatureGeom(extractFace.Tag, out Tag linkedFeatureGeomTag);
            return linkedFeatureGeomTag;
        }

        //extractFace._SourcePartLeafOrNull()
        public static string _SourcePartLeafOrNull(this ExtractFace extractFace)
        {
            var linkedFeatureGeomTag = _LinkedFeatureGeomTag(extractFace);
            // With no linked geometry there is no source to report, so the OrNull variant returns
            // null instead of querying feature info with a null tag.
            if (linkedFeatureGeomTag == Tag.Null)
                return null;
            UFSession.GetUFSession().Wave.AskLinkedFeatureInfo(linkedFeatureGeomTag, out UFWave.LinkedFeatureInfo linkedFeatureInfo);
            return linkedFeatureInfo.source_part_name;
        }

        //extractFace._SourcePartLeaf()
        public static string _SourcePartLeaf(this ExtractFace extractFace) =>
            extractFace._SourcePartLeafOrNull() ?? throw new InvalidOperationException($"Linked Body \"{extractFace.GetFeatureName()}\" in part \"{extractFace.OwningPart.Leaf}\" has a null source part leaf.");

        //extractFace._InheritDisplayProperties()
        public static bool _InheritDisplayProperties(this ExtractFace extractFace)
        {
            // Reads the flag without committing; the getter and setter overloads each open their
            // own builder.
            var builder = extractFace._OwningPart().Features.CreateExtractFaceBuilder(extractFace);
            using (new Destroyer(builder))
                return builder.InheritDisplayProperties;
        }

        //extractFace._InheritDisplayProperties()
        public static void _InheritDisplayProperties(this ExtractFace extractFace, bool inheritDisplayProperties)
        {
            var builder = extractFace._OwningPart().Features.CreateExtractFaceBuilder(extractFace);
            using (new Destroyer(builder))
            {
                // Setting the property alone does not change the feature; Commit applies it, and
                // must run before the builder is released at the end of the using block.
                builder.InheritDisplayProperties = inheritDisplayProperties;
                builder.Commit();
            }
        }

        //extractFace._ExtractFaceBuilder()
        public static ExtractFaceBuilder _ExtractFaceBuilder(this ExtractFace extractFace)
        {
            var part = (Part)extractFace.OwningPart;
            // The returned builder is still open; the caller owns it and must destroy it, as every
            // accessor below does after reading.
            return part.Features.CreateExtractFaceBuilder(extractFace);
        }

        //extractFace._Associative()
        public static bool _Associative(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            // Uses try/finally with Destroy() instead of a Destroyer, releasing the builder
            // whether the read succeeds or throws.
            try
            {
                return builder.Associative;
            }
            finally
            {
                builder.Destroy();
            }
        }

        //extractFace._Associative()
        public static void _Associative(this ExtractFace extractFace, bool associative)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
            {
                // This setter commits directly, without the undo mark and edit session that
                // _BreakWaveLink wraps around the same change.
                builder.Associative = associative;
                builder.Commit();
            }
        }

        //extractFace._FaceOption()
        public static ExtractFaceBuilder.FaceOptionType _FaceOption(this ExtractFace extractFace)
        {
            // Each of these readers opens a fresh builder per call, so reading several settings
            // costs one builder per property.
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.FaceOption;
        }

        //extractFace._FeatureOption()
        public static ExtractFaceBuilder.FeatureOptionType _FeatureOption(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.FeatureOption;
        }

        //extractFace._ExtractType()
        public static ExtractFaceBuilder.ExtractType _ExtractType(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.Type;
        }

        //extractFace._FaceSurfaceType()
        public static ExtractFaceBuilder.FaceSurfaceType _FaceSurfaceType(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.SurfaceType;
        }

        //extractFace._ParentPartType()
        public static ExtractFaceBuilder.ParentPartType _ParentPartType(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.ParentPart;
        }

        //extractFace._MakePositionIndependent()
        public static bool _MakePositionIndependent(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
                return builder.MakePositionIndependent;
        }

        //extractFace._MakePositionIndependent()
        public static void _MakePositionIndependent(this ExtractFace extractFace, bool makePositionIndependent)
        {
            var builder = extractFace._ExtractFaceBuilder();
            using (new Destroyer(builder))
            {
                // Committed immediately, so the feature already carries the new setting when this
                // call returns.
                builder.MakePositionIndependent = makePositionIndependent;
                builder.Commit();
            }
        }

        //extractFace._ScCollector()
        public static ScCollector _ScCollector(this ExtractFace extractFace)
        {
            var builder = extractFace._OwningPart().Features.CreateExtractFaceBuilder(extractFace);
            using (new Destroyer(builder))
                return builder.ExtractBodyCollector;
        }
        /// <summary>
        /// SingleOrDefault returns null when no body is linked and throws InvalidOperationException
        /// when the collector holds more than one body.
        /// </summary>
        public static Body _SingleBodyOrNull(this ExtractFace extractFace) =>
            extractFace._LinkedBodies().SingleOrDefault();

        //extractFace._LinkedBodies()
        public static Body[] _LinkedBodies(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            // The bodies are copied into an array before the using block ends.
            using (new Destroyer(builder))
                return builder.ExtractBodyCollector._Bodies().ToArray();
        }

        //extractFace._LinkedFaces()
        public static Face[] _LinkedFaces(this ExtractFace extractFace)
        {
            var builder = extractFace._ExtractFaceBuilder();
            // Faces come from the builder's face chain, not from the body collector that
            // _LinkedBodies reads.
            using (new Destroyer(builder))
                return builder.FaceChain._Faces().ToArray();
        }

        //extractFace._LinkedComponent()
        public static Component _LinkedComponent(this ExtractFace extractFace) =>
            extractFace._LinkedComponent(extractFace._OwningPart().ComponentAssembly.RootComponent);

        //extractFace._LinkedComponent()
        public static Component _LinkedComponent(this ExtractFace extractFace, Component toPartOcc) =>
            extractFace._LinkedComponentOrNull(toPartOcc) ?? throw new ArgumentNullException(nameof(extractFace), $"Component linked to \"{extractFace.GetFeatureName()}\" was null.");

        //extractFace._LinkedComponentOrNull()
        public static Component _LinkedComponentOrNull(this ExtractFace extractFace) =>
            extractFace._LinkedComponentOrNull(extractFace._OwningPart().ComponentAssembly.RootComponent);

        //extractFace._LinkedComponentOrNull()
        public static Component _LinkedComponentOrNull(this ExtractFace extractFace, Component toPartOcc)
        {
            // Only linked bodies carry an assembly transform to resolve, so a plain extracted body
            // is rejected before any xform query.
            if (!extractFace._IsLinkedBody())
                throw new ArgumentException($"Cannot get component from extracted body.");
            // Throws if the linked body has no xform, so a null result below means the xform has
            // no occurrence under toPartOcc, not that the link is missing.
            var xForm = extractFace._XFormTag();
            // Resolves the xform in the assembly context of toPartOcc; the overloads without that
            // argument pass the owning part's root component.
            Globals.TheUFSession.So.AskAssyCtxtPartOcc(xForm, toPartOcc.Tag, out Tag compTag);
            switch (compTag)
            {
                case Tag.Null:
                    return null;
                default:
                    // A non-null tag is looked up in the session and cast to Component; the cast
                    // throws if the tag names another object type.
                    return (Component)Globals.TheSession.GetObjectManager().GetTaggedObject(compTag);
            }
        }

        //extractFace._BreakWaveLink()
        public static void _BreakWaveLink(this ExtractFace extractFace)
        {
            // This visible undo mark anchors the edit session and is also the mark that DoUpdate
            // processes at the end.
            var markId = Globals.TheSession.SetUndoMark(Session.MarkVisibility.Visible, "Redefine Feature");
            // Opens an edit of this feature tied to markId; the builder is created only after the
            // edit has started.
            var editFeature = extractFace._OwningPart().Features.StartEditWithRollbackManager(extractFace, markId);
            try
            {
                var builder = extractFace._OwningPart().Features.CreateExtractFaceBuilder(extractFace);
                using (new Destroyer(builder))
                {
                    // Clearing Associative is the change that breaks the link, and committing
                    // inside the edit session applies it to the feature being edited.
                    builder.Associative = false;
                    builder.Commit();
                }
            }
            finally
            {
                // The finally block closes the edit even if building or committing throws. It
                // updates the feature, stops the edit, clears the modeling pending-update
                // preference and destroys the edit object, in that order.
                editFeature.UpdateFeature(false);
                editFeature.Stop();
                Globals.TheSession.Preferences.Modeling.UpdatePending = false;
                editFeature.Destroy();
            }
            // Runs the model update for the mark only after the edit is fully closed; it sits
            // outside the finally, so it is skipped when the edit throws.
            Globals.TheSession.UpdateManager.DoUpdate(markId);
        }
    }
}
