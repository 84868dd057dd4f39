/*
 * Queries solid bodies: interference against one tool body, the features that make up a body,
 * WAVE-linked copies of an occurrence and its planar faces. Interference results come back from
 * the UF call as integers cast straight to the enum.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SNXOpen = Snap.NX;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;

namespace TalvaZa.Extensions
{
  public static class Extensions_Body
  {
    #region Interrogating Collisions
    /// <summary>
    /// The numeric values match the integer codes that CheckInterference writes into its result
    /// array, so the cast in _Interference depends on them.
    /// </summary>
    public enum Interference
    {
      Collision = 1,
      NoCollision = 2,
      Touching = 3
    }

    public static Interference _Interference( this Body target, Body tool )
    {
      // One tool is passed, so only the first slot of the result array is filled and read.
      int[] result = new int[1];
      UFSession.GetUFSession().Modl.CheckInterference( target.Tag, 1, new Tag[] { tool.Tag }, result );
      return (Interference)result[0];
    }

    public static bool _InterferenceCollision( this Body target, Body tool )
    {
      return target._Interference( tool ) == Interference.Collision;
    }

    public static bool _InterferenceNoCollision( this Body target, Body tool )
    {
      return target._Interference( tool ) == Interference.NoCollision;
    }

    public static bool _InterferenceTouching( this Body target, Body tool )
    {
      return target._Interference( tool ) == Interference.Touching;
    }
    #endregion

    #region SNXOpen Wrappers
    public static ExtractFace _CreateLinkedBody( this Body body )
    {
      body._AskReferenceSetMembership();
      // Only an occurrence has an owning component and a prototype body, and both are needed for
      // the assembly context and the link.
      if ( !body.IsOccurrence )
        throw new InvalidOperationException( $"Body \"{body.Tag}\" is not an occurence and not suitable for a linked body." );

      UFSession.GetUFSession().So.CreateXformAssyCtxt( body.Tag, body.OwningComponent.Tag, Tag.Null, out Tag matrixCtxTag );

      var prototype = (Body)body.Prototype;
      // The link is made from the prototype body, and the context carries the occurrence
      // placement.
      UFSession.GetUFSession().Wave.CreateLinkedBody( prototype.Tag, matrixCtxTag, body.Tag, false, out Tag linkedBodyTag );

      return (ExtractFace)NXObjectManager.Get( linkedBodyTag );
    }

    public static IEnumerable<Feature> _AskBodyFeatures( this Body body )
    {
      UFSession.GetUFSession().Modl.AskBodyFeats( body.Tag, out Tag[] features );
      // Each tag is wrapped through Snap to get its NXOpen feature. ToArray evaluates this at once
      // instead of lazily.
      return features.Select( feat => SNXOpen.Feature.Wrap( feat ).NXOpenFeature ).ToArray();
    }
    #endregion

    #region Faces
    public static IEnumerable<Face> _PlanarFaces( this Body body )
    {
      return body.GetFaces().Where( face => face._IsPlanar() );
    }
    #endregion
  }
}
