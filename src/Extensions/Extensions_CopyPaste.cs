/*
 * Copies single Extrude, Block, DatumCsys and OffsetFace features with the NX copy-paste builder,
 * and can rebind the copy to new input geometry. The overloads that take curves, faces or
 * selection rules wrap their input step by step: curves or faces become a dumb rule, and rules go
 * into a section or collector. The result then goes to the overload that edits the builder. That
 * overload reads the builder's matched references, sets the status of the first one, may swap its
 * entity for the new input, commits, and casts the result back to the feature type. Each builder
 * is wrapped in a Destroyer for the length of its using block.
 */
using Snap;
using NXOpen;
using NXOpen.Features;
using Arc = NXOpen.Arc;
using Spline = NXOpen.Spline;
using Line = NXOpen.Line;
using Point = NXOpen.Point;
using TalvaZa.Utilities;
using TalvaZa.Extensions;
using TalvaZa;
namespace TalvaZa.Extensions
{
    public static class Extensions_CopyPaste
    {
        public static Extrude _CopyPaste(this Extrude original)
        {
            // The builder comes from the work part's feature collection. The Block, DatumCsys and
            // OffsetFace overloads use the original's owning part instead.
            var builder = Globals._WorkPart.Features.CreateCopyPasteBuilder2(new NXObject[] { original });
            using (new Destroyer(builder))
            {
                var references = builder.GetFeatureReferences();
                // Assumes at least one matched reference; an empty array makes matches[0] throw
                // IndexOutOfRangeException.
                var matches = references.GetMatchedReferences();
                // Expression transfer is switched off for the copy.
                builder.ExpressionOption = CopyPasteBuilder.ExpressionTransferOption.None;
                matches[0].MatchedStatus = MatchedReferenceBuilder.ResolvedStatus.MustUse;
                // Commit returns the new feature, and the cast throws InvalidCastException if it
                // is not an Extrude.
                return (Extrude)builder.Commit();
            }
        }
        public static Extrude _CopyPaste(this Extrude original, Section section)
        {
            var builder = Globals._WorkPart.Features.CreateCopyPasteBuilder2(new NXObject[] { original });
            using (new Destroyer(builder))
            {
                var references = builder.GetFeatureReferences();
                var matches = references.GetMatchedReferences();
                builder.ExpressionOption = CopyPasteBuilder.ExpressionTransferOption.None;
                matches[0].MatchedStatus = MatchedReferenceBuilder.ResolvedStatus.MustUse;
                // The first matched entity is replaced with the given section, so the copy is
                // built on that section instead of the original's reference.
                matches[0].MatchedEntity = section;
                return (Extrude)builder.Commit();
            }
        }
        public static Extrude _CopyPaste(this Extrude original, params SelectionIntentRule[] rules)
        {
            // A new section in the original's part is filled with the rules in create mode, with
            // the origin passed as the position argument.
            var section = original._OwningPart().Sections.CreateSection();
            section.AddToSection(rules, null, null, null, Position.Origin, Section.Mode.Create);
            return _CopyPaste(original, section);
        }
        public static Extrude _CopyPaste(this Extrude original, params IBaseCurve[] curves)
        {
            // The curves become one dumb curve rule. The one-element array converts to
            // SelectionIntentRule[], so the call binds to the rules overload, which builds the
            // section.
            var rule = original._OwningPart().ScRuleFactory.CreateRuleBaseCurveDumb(curves);
            return _CopyPaste(original, new[] { rule });
        }
        public static Block _CopyPaste(this Block original)
        {
            var builder = original._OwningPart().Features.CreateCopyPasteBuilder2(new NXObject[] { original });
            using (new Destroyer(builder))
            {
                var references = builder.GetFeatureReferences();
                var matches = references.GetMatchedReferences();
                // Unlike the Extrude overloads, expression transfer is left at the builder's
                // default here.
                matches[0].MatchedStatus = MatchedReferenceBuilder.ResolvedStatus.MustUse;
                return (Block)builder.Commit();
            }
        }
        public static DatumCsys _CopyPaste(this DatumCsys original)
        {
            var builder = original._OwningPart().Features.CreateCopyPasteBuilder2(new NXObject[] { original });
            using (new Destroyer(builder))
            {
                // No references are read or changed, so the copy keeps whatever the builder
                // matched on its own.
                return (DatumCsys)builder.Commit();
            }
        }
        public static OffsetFace _CopyPaste(this OffsetFace original, params Face[] faces)
        {
            // The faces are wrapped in one dumb face rule, which goes through the rules overload
            // and then the collector overload.
            var rule = original._OwningPart().ScRuleFactory.CreateRuleFaceDumb(faces);
            return _CopyPaste(original, new[] { rule });
        }
        public static OffsetFace _CopyPaste(this OffsetFace original, params SelectionIntentRule[] rules)
        {
            var collector = original._OwningPart().ScCollectors.CreateCollector();
            // ReplaceRules fills the newly created collector with these rules.
            collector.ReplaceRules(rules, false);
            return _CopyPaste(original, collector);
        }
        public static OffsetFace _CopyPaste(this OffsetFace original, ScCollector scCollector)
        {
            var builder = original._OwningPart().Features.CreateCopyPasteBuilder2(new NXObject[] { original });
            using (new Destroyer(builder))
            {
                var references = builder.GetFeatureReferences();
                var matches = references.GetMatchedReferences();
                // Here the entity is set before the status, and the status is
                // MustGetCleanAreaAfterReroute rather than the MustUse used by the Extrude and
                // Block copies.
                matches[0].MatchedEntity = scCollector;
                matches[0].MatchedStatus = MatchedReferenceBuilder.ResolvedStatus.MustGetCleanAreaAfterReroute;
                return (OffsetFace)builder.Commit();
            }
        }
    }
}
