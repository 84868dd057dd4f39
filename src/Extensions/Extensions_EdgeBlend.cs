/*
 * Reads back the defining data of existing edge blend and chamfer features. Each method opens an
 * edit builder on the feature in its owning part, queries it, and destroys the builder in a
 * finally block whether or not the query succeeds.
 */
using NXOpen;
using NXOpen.Features;

using System.Linq;

namespace TalvaZa.Extensions
    {
    public static class Extensions_EdgeBlend
        {
        public static Edge[] _DefiningEdges(this EdgeBlend edgeBlend)
            {
            var workPart = (Part)edgeBlend.OwningPart;
            var edgeBlendBuilder = workPart.Features.CreateEdgeBlendBuilder(edgeBlend);

            try
                {
                // Every chainset is read, and the edges of all rules in their collectors are
                // flattened into one array.
                return Enumerable.Range(0, edgeBlendBuilder.GetNumberOfValidChainsets())
                    .SelectMany(i => { edgeBlendBuilder.GetChainset(i, out var smartCollector, out var expRadius); return smartCollector._Rules(); })
                    .SelectMany(rule => rule._Edges()).ToArray();
                }
            finally
                {
                edgeBlendBuilder.Destroy();
                }
            }
        
        public static Edge[] _DefiningEdges(this Chamfer chamfer)
            {
            var workPart = (Part)chamfer.OwningPart;
            var chamferBuilder = workPart.Features.CreateChamferBuilder(chamfer);

            try
                {
                // Only edges are kept from the collector's objects; any other object type is
                // dropped by OfType.
                return chamferBuilder.SmartCollector.GetObjects().OfType<Edge>().ToArray();
                }
            finally
                {
                chamferBuilder.Destroy();
                }
            }
        /// <summary>
        /// Returns the radius expression of chainset 0 only, as text rather than a number; the
        /// radii of any other chainsets are not read.
        /// </summary>
        public static string _Radius(this EdgeBlend edgeBlend)
            {
            var workPart = (Part)edgeBlend.OwningPart;
            var edgeBlendBuilder = workPart.Features.CreateEdgeBlendBuilder(edgeBlend);

            try
                {
                // Chainset 0 is requested without first checking GetNumberOfValidChainsets, unlike
                // _DefiningEdges.
                edgeBlendBuilder.GetChainset(0, out var smartCollector, out var expRadius);
                return expRadius.RightHandSide;
                }
            finally
                {
                edgeBlendBuilder.Destroy();
                }
            }
        }
    }
