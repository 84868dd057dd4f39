using System.Collections.Generic;
using System.Linq;
using TalvaZa.Ui;
using TalvaZa.Utilities;
using NXOpen;

namespace TalvaZa.Extensions
{
    /// <summary>
    /// Extensions that read and replace a collector's selection rules. The readers throw for any
    /// rule type they do not handle.
    /// </summary>
    public static class Extensions_ScCollector
    {
        /// <summary>
        ///     Replaces collector's rules with a rule holding the given bodies.
        /// </summary>
        /// <param name="collector">Collector to Replace Rules on.</param>
        /// <param name="bodies">Bodies to add to collector.</param>
        public static void _ReplaceRules(this ScCollector collector, params Body[] bodies)
        {
            // The rule is built by the factory of the collector's owning part.
            Part wp = (Part)collector.OwningPart;
            BodyDumbRule rule = wp.ScRuleFactory.CreateRuleBodyDumb(bodies);
            // All existing rules are replaced; nothing is appended.
            collector.ReplaceRules(new[] {rule}, false);
        }
        /// <summary>
        ///     Replaces collector's rules with a rule holding the given edges.
        /// </summary>
        /// <param name="collector">Collector to Replace Rules on.</param>
        /// <param name="edges">Edges to add to collector.</param>
        public static void _ReplaceRules(this ScCollector collector, params Edge[] edges)
        {
            Part wp = (Part)collector.OwningPart;
            EdgeDumbRule rule = wp.ScRuleFactory.CreateRuleEdgeDumb(edges);
            collector.ReplaceRules(new SelectionIntentRule[] { rule }, false);
        }

        /// <summary>
        ///     Gets rules of collector.
        /// </summary>
        /// <param name="scCollector">Collector to get Rules of.</param>
        /// <returns>List of rules collector has.</returns>
        public static SelectionIntentRule[] _Rules(this ScCollector scCollector)
        {
            scCollector.GetRules(out SelectionIntentRule[] rules);
            return rules;
        }

        /// <summary>
        ///     Returns a list of curves from the collector's rules.
        /// </summary>
        /// <param name="collector">Collector to gather rules from.</param>
        /// <returns>Curves of the collector's rules.</returns>
        public static IEnumerable<Curve> _Curves(this ScCollector collector)
        {
            // Throws ArgumentOutOfRangeException once a rule other than a curve dumb rule is
            // reached. Because SelectMany is lazy, this happens during iteration, not at the call.
            return collector._Rules().SelectMany(rule => rule._Curves());
        }

        /// <summary>
        ///     Returns a list of edges from the collector's rules.
        /// </summary>
        /// <param name="collector">Collector to gather rules from.</param>
        /// <returns>Edges of the collector's rules.</returns>
        public static IEnumerable<Edge> _Edges(this ScCollector collector)
        {
            // Only edge dumb and edge multiple-seed-tangent rules are accepted. Any other rule
            // throws, deferred until enumeration.
            return collector._Rules().SelectMany(rule => rule._Edges());
        }

        /// <summary>
        ///     Returns a list of faces from the collector's rules.
        /// </summary>
        /// <param name="collector">Collector to gather rules from.</param>
        /// <returns>Faces of the collector's rules.</returns>
        public static IEnumerable<Face> _Faces(this ScCollector collector)
        {
            return collector._Rules().SelectMany(rule => rule._Faces());
        }

        /// <summary>
        ///     Returns list of bodies from the collector's rules.
        /// </summary>
        /// <param name="collector">Collector to gather rules from.</param>
        /// <returns>Bodies of the collector's rules.</returns>
        public static IEnumerable<Body> _Bodies(this ScCollector collector)
        {
            return collector._Rules().SelectMany(rule => rule._Bodies());
        }

        /// <summary>
        /// Every object is cast, so one object that is not a TSource throws InvalidCastException.
        /// An empty collector gives an empty array.
        /// </summary>
        public static TSource[] _Objects<TSource>(this ScCollector collector) where TSource : TaggedObject
        {
            TaggedObject[] toArr = collector.GetObjects();
            TSource[] tsArr = new TSource[toArr.Length];
            for (int i = 0; i < toArr.Length; i++)
            {
                tsArr[i] = (TSource)toArr[i];
            }
            return tsArr;
        }

        /// <summary>
        /// Maps the raw response codes of Back, Cancel, Ok, ObjectSelected and ObjectSelectedByName.
        /// Any other code becomes an NXException rather than a default response.
        /// </summary>
        public static SelectionResponse _ToSelectionResponse(this int response)
        {
            switch (response)
            {
                case (int)SelectionResponse.Back:
                    return SelectionResponse.Back;
                case (int)SelectionResponse.Cancel:
                    return SelectionResponse.Cancel;
                case (int)SelectionResponse.Ok:
                    return SelectionResponse.Ok;
                case (int)SelectionResponse.ObjectSelected:
                    return SelectionResponse.ObjectSelected;
                case (int)SelectionResponse.ObjectSelectedByName:
                    return SelectionResponse.ObjectSelectedByName;
                default:
                    throw NXException.Create(response);
            }
        }

        /// <summary>
        /// Adds to the destroyer. Will Delete objects within when Destroyer is disposed.
        /// </summary>
        /// <param name="scCollector">Collector to convert to <see cref="Destroyer"/>.</param>
        /// <returns>Destroyer that deletes taggedObjects within when disposed.</returns>
        public static Destroyer _Using_Destroyer(this ScCollector scCollector)
        {
            return new Destroyer(scCollector);
        }

    }
}
