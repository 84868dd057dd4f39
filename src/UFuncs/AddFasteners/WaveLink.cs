/*
 * Creates associative WAVE body links in the work part and inspects existing ExtractFace links
 * through UF session calls. The public WaveLinkObject puts one body into a builder's collector.
 * The private overload then sets the link type, associativity and parent part type, commits the
 * builder and destroys it. The query methods each start from the link's tag. They report whether
 * the link is broken, whether its transform resolves to a component occurrence in the current
 * context, whether its source part name passes the fastener test, and which component it comes
 * from.
 */
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.Utilities;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.AddFasteners
{
    public static class WaveLink
    {
        /// <summary>
        ///     Creates a new wavelink object using NXOpen's feature builder. 
        /// </summary>
        public static ExtractFace WaveLinkObject(Body body, ExtractFaceBuilder.ParentPartType parentType = ExtractFaceBuilder.ParentPartType.OtherPart)
        {
            WaveLinkBuilder waveLinkBuilder = Globals._WorkPart.BaseFeatures.CreateWaveLinkBuilder(null);
            
            // This value is overwritten by the private overload with parentType, so the caller's
            // argument decides the final parent part type.
            waveLinkBuilder.ExtractFaceBuilder.ParentPart = ExtractFaceBuilder.ParentPartType.OtherPart;
            waveLinkBuilder.ExtractFaceBuilder.ExtractBodyCollector.ReplaceRules(new []{ Globals._WorkPart.ScRuleFactory.CreateRuleBodyDumb( new Body[] {body}, false)}, false);

            var extFace = WaveLinkObject(waveLinkBuilder, WaveLinkBuilder.Types.BodyLink, parentType) as ExtractFace;
            // The committed feature is looked up again by its tag through Snap and converted back
            // to ExtractFace.
            return (ExtractFace)Snap.NX.ExtractFace.Wrap(extFace.Tag);
        }

        /// <summary>
        ///     Creates a new wavelink object.
        /// </summary>
        /// <param name="builder">
        /// </param>
        /// <param name="type">
        ///     <see cref="WaveLinkBuilder.Types"/>
        /// </param>
        /// <param name="parentType">
        ///     <see cref="ExtractFaceBuilder.ParentPartType"/>
        /// </param>
        /// <returns>
        ///     Created object.
        /// </returns>
        private static NXObject WaveLinkObject(WaveLinkBuilder builder, WaveLinkBuilder.Types type
                                    , ExtractFaceBuilder.ParentPartType parentType = ExtractFaceBuilder.ParentPartType.OtherPart)
        {
            builder.Type = type;
            builder.WaveDatumBuilder.Associative = true;
            builder.ExtractFaceBuilder.ParentPart = parentType;

            // Destroy runs after Commit returns or throws, so the builder must not be used
            // afterwards.
            try
            {
                return builder.Commit();
            }
            finally
            {
                builder.Destroy();
            }
        }

        /// <summary>
        ///     Uses Uf Hook wrapper because it doesn't exist in NxOpen.
        /// </summary>
        /// <param name="extractFace"></param>
        public static bool IsLinkBroken(ExtractFace extractFace)
        {
            bool isLinkBroken;
            Globals.TheUFSession.Wave.IsLinkBroken(extractFace.Tag, out isLinkBroken);
            return isLinkBroken;
        }

        public static bool IsLinkApartOfAssembly(ExtractFace extractFace)
        {
            Tag wavelinkMatrixTag;

            Globals.TheUFSession.Wave.AskLinkXform(extractFace.Tag, out wavelinkMatrixTag);

            // The context is the work part when it is also the displayed part; otherwise it is the
            // work component. The same link can therefore give different answers depending on the
            // current work and display parts.
            Tag contextTag = (Globals._WorkPart.Tag == Globals._DisplayPart.Tag) ? Globals._WorkPart.Tag : Globals._WorkComponent.Tag;
            ListingWindow window = Globals.TheSession.ListingWindow;
            window.Open();
            Tag associatedComponentTag;
            Globals.TheUFSession.So.AskAssyCtxtPartOcc(wavelinkMatrixTag, contextTag,
                                                       out associatedComponentTag);
            // The method returns true only when an occurrence was found for the link's transform
            // in that context.
            return associatedComponentTag != Tag.Null;
        }

        public static bool IsLinkApartOfFastener(ExtractFace extractFace)
        {
            NXOpen.UF.UFWave.LinkedFeatureInfo info;
            Globals.TheUFSession.Wave.AskLinkedFeatureInfo( extractFace .Tag, out info);
            // The source part's name goes through the same fastener-name test that is applied to
            // display names.
            return info.source_part_name._IsFastener();
        }

        /// <summary>
        ///     Gets the component of the wavelink.
        /// </summary>
        /// <param name="extract">
        /// </param>
        public static Component GetComponent(ExtractFace extract)
        {
            Component associatedPartOcc = null;
            try
            {
                Tag wavelinkMatrixTag;
                Globals.TheUFSession.Wave.AskLinkXform(extract.Tag, out wavelinkMatrixTag);
                Tag associatedPartOccTag;
                // Unlike IsLinkApartOfAssembly, this call always uses the work part as the
                // context.
                Globals.TheUFSession.So.AskAssyCtxtPartOcc(wavelinkMatrixTag, Globals._WorkPart.Tag, out associatedPartOccTag);
                associatedPartOcc = (Component)NXObjectManager.Get(associatedPartOccTag);
            }
            catch { }
            return associatedPartOcc;
        }

    }
}
