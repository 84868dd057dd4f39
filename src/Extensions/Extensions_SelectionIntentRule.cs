using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;

namespace TalvaZa.Extensions
{
    /// <summary>
    /// Each reader handles only the rule types in its switch and throws ArgumentOutOfRangeException
    /// for all others. A collector holding mixed rule types therefore cannot be read by a single
    /// reader.
    /// </summary>
    public static class Extensions_SelectionIntentRule
    {
        /// <summary>
        ///     Get list of curves from this rule.
        /// </summary>
        /// <param name="rule">Rule to get curves from.</param>
        /// <returns>Returns list of curves of rule.</returns>
        public static Curve[] _Curves(this SelectionIntentRule rule)
        {
            switch (rule.Type)
            {
                // The cast relies on rule.Type naming the concrete rule class.
                case SelectionIntentRule.RuleType.CurveDumb:
                    ((CurveDumbRule)rule).GetData(out Curve[] c);
                    return c;
                default: throw new ArgumentOutOfRangeException(nameof(rule), "Can't get curves from " + rule.GetType().Name + ".");
            }
        }

        /// <summary>
        ///     Get list of edges from this rule.
        /// </summary>
        /// <param name="rule">Rule to get edges from.</param>
        /// <returns>Returns list of edges of rule.</returns>
        public static Edge[] _Edges(this SelectionIntentRule rule)
        {
            switch (rule.Type)
            {
                case SelectionIntentRule.RuleType.EdgeDumb:
                    ((EdgeDumbRule)rule).GetData(out Edge[] ed);
                    return ed;
                // Only the edge array stored in the rule is returned. The double and bool outputs
                // are discarded.
                case SelectionIntentRule.RuleType.EdgeMultipleSeedTangent:
                    ((EdgeMultipleSeedTangentRule)rule).GetData(out Edge[] t, out double _, out bool _);
                    return t;
                default: throw new ArgumentOutOfRangeException(nameof(rule), "Can't get curves from " + rule.GetType().Name + ".");
            }
        }

        /// <summary>
        ///     Get list of faces from this rule.
        /// </summary>
        /// <param name="rule">Rule to get faces from.</param>
        /// <returns>Returns list of faces of rule.</returns>
        public static Face[] _Faces(this SelectionIntentRule rule)
        {
            switch (rule.Type)
            {
                case SelectionIntentRule.RuleType.FaceDumb:
                    ((FaceDumbRule)rule).GetData(out Face[] f);
                    return f;
                default: throw new ArgumentOutOfRangeException(nameof(rule), "Can't get curves from " + rule.GetType().Name + ".");
            }
        }

        /// <summary>
        ///     Get list of bodies from this rule.
        /// </summary>
        /// <param name="rule">Rule to get bodies from.</param>
        /// <returns>Returns list of bodies of rule.</returns>
        public static Body[] _Bodies(this SelectionIntentRule rule)
        {
            switch (rule.Type)
            {
                case SelectionIntentRule.RuleType.BodyDumb:
                    ((BodyDumbRule)rule).GetData(out Body[] b);
                    return b;
                default: throw new ArgumentOutOfRangeException(nameof(rule), "Can't get curves from " + rule.GetType().Name + ".");
            }
        }

        /// <summary>
        /// Creates a Body Dumb Rule, similar to selecting a body, from a <see cref="IEnumerable{T}"/> of bodies.
        /// </summary>
        /// <param name="bodies">Bodies to use to create Dumb Rule.</param>
        /// <param name="includeSheetBodies">Include sheet bodies based on given bodies show true only for sheet body selected.</param>
        /// <returns>A Body Dumb Rule containing given bodies.</returns>
        public static BodyDumbRule _CreateBodyDumbRule(this IEnumerable<Body> bodies, bool includeSheetBodies)
        {
            // The sequence is materialised once, so it is enumerated only once. An empty sequence
            // throws because the owning part is taken from the first body.
            Body[] bodyArr = bodies.ToArray();
            if (bodyArr.Length == 0) throw new ArgumentOutOfRangeException(nameof(bodies));
            // The first body's owning part supplies the factory for the whole rule.
            Part owningPart = (Part)bodyArr[0].OwningPart;
            return owningPart.ScRuleFactory.CreateRuleBodyDumb(bodyArr, includeSheetBodies);
        }

        /// <summary>
        /// Creates a Body Dumb Rule, similar to selecting a body, from a <see cref="Body"/> .
        /// </summary>
        /// <param name="body">Body to use to create Dumb Rule.</param>
        /// <param name="includeSheetBodies">Include sheet bodies based on given bodies show true only for sheet body selected.</param>
        /// <returns>A Body Dumb Rule containing given body.</returns>
        public static BodyDumbRule _CreateBodyDumbRule(this Body body, bool includeSheetBodies)
        {
            return new[] { body }._CreateBodyDumbRule(includeSheetBodies);
        }

        /// <summary>
        /// Sheet bodies are not included by default.
        /// </summary>
        public static BodyDumbRule _CreateBodyDumbRule(this IEnumerable<Body> bodies)
        {
            return bodies._CreateBodyDumbRule(false);
        }
        public static BodyDumbRule _CreateBodyDumbRule(this Body body)
        {
            return new[] { body }._CreateBodyDumbRule(false);
        }

        public static EdgeDumbRule _CreateEdgeDumbRule(this Edge edge)
        {
            return new[] {edge}._CreateEdgeDumbRule();
        }
        public static EdgeDumbRule _CreateEdgeDumbRule(this IEnumerable<Edge> edges)
        {
            // Same as the body overload: enumerated once, throws when empty, and uses the first
            // edge's owning part.
            Edge[] edgeArr = edges.ToArray();
            if(edgeArr.Length == 0) throw new ArgumentOutOfRangeException(nameof(edges));
            Part owningPart = (Part)edgeArr[0].OwningPart;
            return owningPart.ScRuleFactory.CreateRuleEdgeDumb(edgeArr);
        }
        
        /// <summary>
        /// This is just here to use can use NXOpen documentation to see how this works.
        /// </summary>
        public static void _GetData(this EdgeChainRule edgeChainRule, out Edge startEdge, out Edge endEdge,
            out bool isFromStart)
        {
            edgeChainRule.GetData(out startEdge,out endEdge, out isFromStart);
        }
    }
}
