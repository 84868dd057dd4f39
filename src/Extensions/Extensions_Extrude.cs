/*
 * Reads settings of an existing Extrude feature by opening an ExtrudeBuilder on it and taking one
 * property per call. The section readers follow one chain, from the builder's section to its
 * section data and then to each data's selection intent rules. _DefiningCurves goes one step
 * further and takes the curves that each rule resolves to.
 */
using System.Collections.Generic;
using System.Linq;
using Snap;
using NXOpen;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using TalvaZa.Utilities;



namespace TalvaZa.Extensions
{
    /// <summary>
    /// Read-only accessors for extrude settings; every builder is destroyed before returning, but for
    /// the ones that _ExtrudeBuilder and _Limits hand out.
    /// </summary>
    public static class Extensions_Extrude
    {
        //extrude._ExtrudeBuilder()
        public static ExtrudeBuilder _ExtrudeBuilder(this Extrude extrude)
        {
            // Creates an edit builder for the existing feature; ownership passes to the caller,
            // who must destroy it.
            var part = (Part)extrude.OwningPart;
            return part.Features.CreateExtrudeBuilder(extrude);
        }
        public static NXOpen.GeometricUtilities.BooleanOperation _BooleanOperation(this Extrude extrude)
        {
            // The try/finally destroys the builder after the value is read, even if the read
            // throws.
            var builder = extrude._ExtrudeBuilder();
            try
            {
                return builder.BooleanOperation;
            }
            finally
            {
                builder.Destroy();
            }
        }
        public static NXOpen.GeometricUtilities.FeatureOptions _FeatureOptions(this Extrude extrude)
        {
            var builder = extrude._ExtrudeBuilder();
            try
            {
                return builder.FeatureOptions;
            }
            finally
            {
                builder.Destroy();
            }
        }
        public static Limits _Limits(this Extrude extrude)
        {
            // The Limits object belongs to its builder, so that builder is not destroyed here and
            // the limits stay readable for the caller.
            return extrude._ExtrudeBuilder().Limits;
        }
        public static Section _Section(this Extrude extrude)
        {
            var builder = extrude._ExtrudeBuilder();
            try
            {
                return builder.Section;
            }
            finally
            {
                builder.Destroy();
            }
        }

        /// <summary>
        /// Wraps the out-parameter GetRules call so that rules can be used directly in foreach
        /// loops and LINQ.
        /// </summary>
        public static SelectionIntentRule[] _Rules(this SectionData sectionData)
        {
            sectionData.GetRules(out var rules);
            return rules;
        }

        //extrude._DefiningCurves()
        public static Curve[] _DefiningCurves(this Extrude extrude)
        {
            var builder = extrude._ExtrudeBuilder();
            try
            {
                // Curves are appended section data by section data and rule by rule. A curve
                // selected by two rules appears twice, because nothing removes duplicates.
                var definingCurves = new List<Curve>();
                // An empty section gives no section data, and the result is then an empty array.
                builder.Section.GetSectionData(out var sectionDatas);
                foreach (var sectionData in sectionDatas)
                {
                    // Each intent rule is resolved to its curves through rule._Curves().
                    foreach (var rule in sectionData._Rules())
                        definingCurves.AddRange(rule._Curves());
                }
                return definingCurves.ToArray();
            }
            finally
            {
                builder.Destroy();
            }
        }

        //extrude._Direction()
        public static Direction _Direction(this Extrude extrude)
        {
            var builder = extrude._ExtrudeBuilder();
            try
            {
                return builder.Direction;
            }
            finally
            {
                builder.Destroy();
            }
        }

        //extrude._DirectionOrigin()
        public static Position _DirectionOrigin(this Extrude extrude) =>  extrude._Direction().Origin;

        //extrude._DirectionNormal()
        public static Vector _DirectionNormal(this Extrude extrude) =>  extrude._Direction().Vector;

        //extrude._GetSelectionRules()
        public static SelectionIntentRule[] _GetSelectionRules(this Extrude extrude)
        {
            // Same traversal as _DefiningCurves, but it stops at the rules themselves and keeps
            // their order across section data entries.
            var builder = extrude._OwningPart().Features.CreateExtrudeBuilder(extrude);
            using (new Destroyer(builder))
            {
                builder.Section.GetSectionData(out var sectionDatas);
                IList<SelectionIntentRule> selectionIntentRules = new List<SelectionIntentRule>();
                foreach ( var sectionData in sectionDatas)
                {
                    sectionData.GetRules(out var sectionRules);
                    foreach ( var sectionRule in sectionRules)
                    {
                        selectionIntentRules.Add(sectionRule);
                    }
                }
                return selectionIntentRules.ToArray();
            }
        }
    }
}
