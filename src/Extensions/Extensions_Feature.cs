/*
 * Extension methods for NX features: reading the edges behind blends, chamfers and extrusions,
 * finding the axes and planes of a datum coordinate system, copying features, and picking a lone
 * parent, child or body. The blend and chamfer readers are iterators. Each creates an editing
 * builder for the feature and suppresses the feature while its collectors are read. In finally, it
 * unsuppresses the feature and every feature GetAllChildren returns, which restores the model when
 * enumeration ends. Builders are held in a using Destroyer block for as long as they are needed.
 * The single-item helpers come in pairs: an OrNull form returns null on zero or several matches,
 * and a throwing form is built on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using TalvaZa.Utilities;

namespace TalvaZa.Extensions
{
    public static class Extensions_Feature
    {
        /// <summary>
        /// Unsuppresses each feature returned by GetAllChildren, in the returned order. The readers
        /// below call it right after unsuppressing the feature itself.
        /// </summary>
        public static void _UnsuppressChildren(this Feature feature)
        {
            feature.GetAllChildren().ToList().ForEach(feat => feat.Unsuppress());
        }

        /// <summary>
        /// Nothing runs until the caller starts enumerating, including building the builder and
        /// suppressing the blend. The finally block runs when enumeration completes or the
        /// enumerator is disposed, which foreach and LINQ both do. Each Edge found in the chainset
        /// collectors is turned into a curve with _ToCurve.
        /// </summary>
        public static IEnumerable<Curve> _GetDefiningEdgeCurves(this EdgeBlend edgeBlend)
        {
            EdgeBlendBuilder builder =
                edgeBlend._OwningPart().Features.CreateEdgeBlendBuilder(edgeBlend);

            using (new Destroyer(builder))
            {
                // The blend is suppressed before its chainsets are read, and unsuppressed in
                // finally, so an early stop or an exception restores it too.
                edgeBlend.Suppress();
                try
                {
                    // Every chainset is read, so edges held in any of them are returned.
                    for (int i = 0; i < builder.GetNumberOfValidChainsets(); i++)
                    {
                        // Only the collector is used; the expression returned with each chainset
                        // is ignored.
                        builder.GetChainset(i, out ScCollector collector, out Expression e);
                        foreach (TaggedObject item in collector.GetObjects())
                        {
                            // Items that are not an Edge are skipped without error.
                            if (!(item is Edge edge))
                            {
                                continue;
                            }
                            yield return edge._ToCurve();
                        }
                    }
                }
                finally
                {
                    edgeBlend.Unsuppress();
                    edgeBlend._UnsuppressChildren();
                }
            }
        }

        /// <summary>
        /// Uses the same lazy pattern as the blend overload, but a chamfer's edges come from one
        /// SmartCollector instead of numbered chainsets.
        /// </summary>
        public static IEnumerable<Curve> _GetDefiningEdgeCurves(this Chamfer chamfer)
        {
            ChamferBuilder builder =
                chamfer._OwningPart().Features.CreateChamferBuilder(chamfer);

            using (new Destroyer(builder))
            {
                // As with the blend overload, the chamfer is restored in finally, even when the
                // caller stops early or an exception is thrown.
                chamfer.Suppress();
                try
                {
                    foreach (TaggedObject item in builder.SmartCollector.GetObjects())
                    {
                        if (!(item is Edge edge))
                        {
                            continue;
                        }

                        yield return edge._ToCurve();
                    }
                }
                finally
                {
                    chamfer.Unsuppress();
                    chamfer._UnsuppressChildren();   
                }
            }
        }

        /// <summary>
        /// Yields one list per section data entry of the extrude's section, holding the first
        /// DisplayableObject of each element in element order; the points returned with it are
        /// ignored. The feature is not suppressed here. As an iterator, the boolean check throws on
        /// the first MoveNext, not at the call.
        /// </summary>
        public static IEnumerable<IEnumerable<DisplayableObject>> _GetDefiningEdgeCurves(this Extrude extrude)
        {
            ExtrudeBuilder builder =
                extrude._OwningPart().Features.CreateExtrudeBuilder(extrude);

            using (new Destroyer(builder))
            {
                // Only an extrusion whose boolean type is Create is accepted; any other type
                // throws before any section is read.
                if (builder.BooleanOperation.Type != NXOpen.GeometricUtilities.BooleanOperation.BooleanType.Create)
                {
                    throw new Exception("You cannot ask for the edge curves of an extrusion that has a boolean operation attached to it.");
                }

                builder.Section.GetSectionData(out SectionData[] sectionDatas);
                foreach (SectionData item in sectionDatas)
                {
                    item.GetSectionElementsData(out SectionElementData[] sectionElementDatas);
                    // A new list per section data entry keeps each yielded list independent of
                    // later ones.
                    List<DisplayableObject> faceEdges = new List<DisplayableObject>();
                    foreach (SectionElementData element in sectionElementDatas)
                    {
                        element.GetSectionElementData1(out DisplayableObject prevEdge,
                                                        out Point3d startPoint,
                                                        out Point3d arcMid,
                                                        out Point3d endPoint,
                                                        out Point3d center);
                        faceEdges.Add(prevEdge);
                    }

                    yield return faceEdges;
                }

            }
        }

        /// <summary>
        /// Suppresses the builder's feature, runs func on the builder to get a collector and casts
        /// its objects to TSource. It then unsuppresses the feature and its children in finally.
        /// Cast throws InvalidCastException for any collector object that is not a TSource.
        /// </summary>
        private static IEnumerable<TSource> _GetObjects<TSource>(this FeatureBuilder builder,
                                                                 Func<Builder, ScCollector> func)
                                                                 where TSource : TaggedObject
        {
            Feature feature = builder.GetFeature();
            // Suppress is outside the try, so if it throws, the unsuppress in finally is not
            // attempted.
            feature.Suppress();
            try
            {
                using (new Destroyer(builder))
                {
                    return func(builder).GetObjects().Cast<TSource>();
                }
            }
            finally
            {
                feature.Unsuppress();
                feature._UnsuppressChildren();
            }
        }

        /// <summary>
        /// Asks the UF modeling layer for the datum CSYS components and maps the axis tag at index
        /// 0 to its NXOpen object; the two single tags are discarded. The cast throws if the object
        /// is not a DatumAxis.
        /// </summary>
        public static DatumAxis _DatumAxisX(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumAxis)Globals.TheSession.GetObjectManager().GetTaggedObject(datumAxisTags[0]);
        }

        /// <summary>
        /// Same call; returns the axis tag at index 1.
        /// </summary>
        public static DatumAxis _DatumAxisY(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumAxis)Globals.TheSession.GetObjectManager().GetTaggedObject(datumAxisTags[1]);
        }

        /// <summary>
        /// Same call; returns the axis tag at index 2.
        /// </summary>
        public static DatumAxis _DatumAxisZ(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumAxis)Globals.TheSession.GetObjectManager().GetTaggedObject(datumAxisTags[2]);
        }

        /// <summary>
        /// Same call; returns the plane tag at index 2.
        /// </summary>
        public static DatumPlane _DatumPlaneXZ(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumPlane)Globals.TheSession.GetObjectManager().GetTaggedObject(datumPlaneTags[2]);
        }

        /// <summary>
        /// Same call; returns the plane tag at index 1.
        /// </summary>
        public static DatumPlane _DatumPlaneYZ(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumPlane)Globals.TheSession.GetObjectManager().GetTaggedObject(datumPlaneTags[1]);
        }

        /// <summary>
        /// Same call; returns the plane tag at index 0.
        /// </summary>
        public static DatumPlane _DatumPlaneXY(this DatumCsys datumCsysFeature)
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.AskDatumCsysComponents(datumCsysFeature.Tag, out Tag _, out Tag _, out Tag[] datumAxisTags, out Tag[] datumPlaneTags);
            return (DatumPlane)Globals.TheSession.GetObjectManager().GetTaggedObject(datumPlaneTags[0]);
        }

        /// <summary>
        /// For zero bodies SingleOrDefault gives null, which becomes the InvalidOperationException
        /// below. Two or more bodies make SingleOrDefault itself throw InvalidOperationException.
        /// The body is captured before Snap's Orphan is called on the feature, and that reference
        /// is returned.
        /// </summary>
        public static Body _UnparameterizeSingleBody(this BodyFeature feature)
        {
            Body body = feature.GetBodies()
                               .SingleOrDefault();
            if (body == null)
                throw new InvalidOperationException(
                    $"Feature {feature.GetFeatureName()} did not have exactly one single body in it.");
            Snap.NX.Feature.Wrap(feature.Tag).Orphan();
            return body;
        }

        /// <summary>
        /// Copies the feature into part with builder version Nx7 and PasteNoSelect, leaving other
        /// options at the builder's defaults. The committed object is cast to Feature, so a
        /// non-Feature result throws InvalidCastException.
        /// </summary>
        public static Feature _CopyPasteFeature(this Part part, Feature feature)
        {
            using (new Destroyer(part, out CopyPasteBuilder builder, new Feature[] { feature }))
            {
                builder.SetBuilderVersion(CopyPasteBuilder.BuilderVersion.Nx7);
                builder.SelectOption = CopyPasteBuilder.ParentSelectOption.PasteNoSelect;
                return (Feature)builder.Commit();
            }
        }

        /// <summary>
        /// Like the two-argument overload, but also sets CopyResolveGeometry from the argument and
        /// transfers no expressions (NoExpr).
        /// </summary>
        public static Feature _CopyPasteFeature(this Part part, Feature feature, bool copyResolveGeometry)
        {
            using (new Destroyer(part, out CopyPasteBuilder builder, new Feature[] { feature }))
            {
                builder.SetBuilderVersion(CopyPasteBuilder.BuilderVersion.Nx7);
                builder.CopyResolveGeometry = copyResolveGeometry;
                builder.SelectOption = CopyPasteBuilder.ParentSelectOption.PasteNoSelect;
                builder.ExpressionOption = CopyPasteBuilder.ExpressionTransferOption.NoExpr;
                return (Feature)builder.Commit();
            }
        }

        /// <summary>
        /// Edits the existing chamfer through a builder and commits. The flag is set, not toggled,
        /// so passing false stores false even if the offsets were reversed before.
        /// </summary>
        public static void _ReverseOffsets(this Chamfer chamfer, bool reverseOffsets)
        {
            using (new Destroyer(chamfer, out ChamferBuilder builder))
            {
                builder.ReverseOffsets = reverseOffsets;
                builder.Commit();
            }
        }

        /// <summary>
        /// Returns the body only when GetBodies reports exactly one; zero or two bodies both give
        /// null.
        /// </summary>
        public static Body _SingleBodyOrNull(this BodyFeature bodyFeature)
        {
            var bodies = bodyFeature.GetBodies();        
            if (bodies.Length == 1)
                return bodies[0];
            return null;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException naming bodyFeature when the feature does not have
        /// exactly one body.
        /// </summary>
        public static Body _SingleSolidBody(this BodyFeature bodyFeature) =>
            _SingleBodyOrNull(bodyFeature) ?? throw new ArgumentOutOfRangeException(nameof(bodyFeature));

        /// <summary>
        /// Only a parents array of length 1 yields a feature; length 0 or 2 falls to default and
        /// returns null.
        /// </summary>
        public static Feature _SingleParentOrNull(this Feature feature)
        {
            var parents = feature.GetParents();
            switch (parents.Length)
            {
                default:
                    break;
                case 1:
                    return parents[0];
            }
            return null;
        }

        public static Feature _SingleParent(this Feature feature) => _SingleParentOrNull(feature) ??
                                                                    throw new InvalidOperationException(
                                                                        $"Feature \"{feature.GetFeatureName()}\" does not have exactly one parent.");

        /// <summary>
        /// Same rule as the parent version: only exactly one child is returned, otherwise null.
        /// </summary>
        public static Feature _SingleChildOrNull(this Feature feature)
        {
            var children = feature.GetChildren();
            switch (children.Length)
            {
                default:
                    break;
                case 1:
                    return children[0];
            }
            return null;
        }

        public static Feature _SingleChild(this Feature feature) => _SingleChildOrNull(feature) ??
                                                                    throw new InvalidOperationException(
                                                                        $"Feature \"{feature.GetFeatureName()}\" does not have exactly one child.");

        /// <summary>
        /// Gathers the non-sheet bodies of every parent that is a BodyFeature into a set, and
        /// returns the body only if the set holds exactly one. Parents that are not BodyFeature are
        /// skipped. The set removes duplicates: if parents A and B both report body X, the set is
        /// {X} and X is returned. If they report X and Y, the count is 2 and the result is null.
        /// </summary>
        public static Body _SingleParentFeatureSolidBodyOrNull(this Feature feature)
        {
            Feature[] parents = feature.GetParents();
            if (parents.Length == 0)
                return null;
            
            var bodies  = new HashSet<Body>();
            foreach (var parent in parents)
            {
                if (!(parent is BodyFeature parentBodyFeature))
                    continue;

                foreach (var body in parentBodyFeature.GetBodies())
                {
                    if (body.IsSheetBody)
                        continue;
                    bodies.Add(body);
                }
            }
            
            switch (bodies.Count)
            {
                default:
                    break;
                case 1:
                    return bodies.Single();
            }
            return null;
        }

        public static Body _SingleParentFeatureSolidBody(this Feature feature) =>
            _SingleParentFeatureSolidBodyOrNull(feature) ??
            throw new InvalidOperationException("Feature did not have a single owning solid body.");

        /// <summary>
        /// Lets a builder be wrapped through an extension call, as in using
        /// (builder._Using_Destroyer()).
        /// </summary>
        public static Destroyer _Using_Destroyer(this Builder builder)
        {
            return new Destroyer(builder);
        }
    }
}
