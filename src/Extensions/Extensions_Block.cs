/*
 * Extension methods that read and edit NX block features. Most methods open a fresh
 * BlockFeatureBuilder on the block and read or set its origin, orientation or edge expressions.
 * The builder is then destroyed, either explicitly or through a Destroyer in a using block. The
 * corner, opposite-corner and WCS helpers build on the basic getters, so one call can open several
 * builders in turn. Edits commit the builder and then call Globals.Update.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using Snap;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Assemblies;
using TalvaZa.Utilities;

namespace TalvaZa.Extensions
{
  public static class Extensions_Block
  {
    #region Geometry Properties (XYZ Lengths)
    /// <summary>
    /// Asks for the position of the opposite corner of the given block.
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public static Position _OppositeOrigin( this Block block )
    {
      // Orientation is read once and reused for all three axes. The three length getters each open
      // their own builder. Example: origin (1,0,0), axis-aligned, length 2, width 3, height 4
      // gives (3,3,4).
      Orientation orientation = block._Orientation();
      return block._Origin() + block._Length() * orientation.AxisX + block._Width() * orientation.AxisY +  block._Height() * orientation.AxisZ;
    }

    public static double _Length( this Block block )
    {
      // The builder is only a reader here: its Length expression value is copied out before
      // Destroy releases the builder.
      BlockFeatureBuilder builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      double result = builder.Length.Value;
      builder.Destroy();
      return result;
    }
    public static double _Width( this Block block )
    {
      BlockFeatureBuilder builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      double result = builder.Width.Value;
      builder.Destroy();
      return result;
    }
    public static double _Height( this Block block )
    {
      BlockFeatureBuilder builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      double result = builder.Height.Value;
      builder.Destroy();
      return result;
    }

    public static double[] _Parameters( this Block block )
    {
      // Each returned string is split at '=', and the text after the first '=' is parsed as a
      // double. Example: "p1=25" becomes 25. A string without '=' makes the index fail.
      UFSession.GetUFSession().Modl.AskBlockParms( block.Tag, 0, out string[] sizes );
      return sizes.Select( size => size.Split( '=' )[1] ).Select( double.Parse ).ToArray();
    }
    #endregion

    #region Corners
    #region Positions
    /// <summary>
    /// Asks for the Point3d positions of the corners of the given block.
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public static IEnumerable<Position> _CornerPositions( this Block block )
    {
      // Every corner is either the origin or the opposite corner plus or minus one scaled axis.
      // Example: unit axes with sizes 2, 3 and 4 give (0,3,4) from opposite minus 2 along X.
      // Together the eight results cover every vertex of the box.
      var orientation = block._Orientation();
      var origin = block._Origin();
      var oppositeOrigin = block._OppositeOrigin();

      var blockLength = block._Length();
      var blockWidth = block._Width();
      var blockHeight = block._Height();

      yield return origin;
      yield return origin + blockLength * orientation.AxisX;
      yield return origin + blockWidth * orientation.AxisY;
      yield return origin + blockHeight * orientation.AxisZ;

      yield return oppositeOrigin + blockLength * -orientation.AxisX;
      yield return oppositeOrigin + blockWidth * -orientation.AxisY;
      yield return oppositeOrigin + blockHeight * -orientation.AxisZ;
      yield return oppositeOrigin;
    }
    #endregion
    #endregion

    #region Origin and Orientation
    public static Position _Origin( this Block nxBlock )
    {
      var builder = nxBlock._OwningPart().Features.CreateBlockFeatureBuilder( nxBlock );
      // Destroyer disposes the builder after the origin value is returned.
      using ( new Destroyer( builder ) )
      {
        return builder.Origin;
      }
    }

    public static Orientation _Orientation( this Block nxBlock )
    {
      var builder = nxBlock.OwningPart.Features.CreateBlockFeatureBuilder( nxBlock );
      Vector3d axisX, axisY;

      using ( new Destroyer( builder ) )
      {
        // Only X and Y are fetched; Orientation is built from these two.
        builder.GetOrientation( out axisX, out axisY );
        return new Orientation( axisX, axisY );
      }
    }

    #region Using
    /// <summary>
    /// The caller owns the returned Destroyer and must dispose it, usually in a using statement, to
    /// release the builder handed back through the out parameter.
    /// </summary>
    public static Destroyer _Using( this Block block, out BlockFeatureBuilder builder )
    {
      builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      return new Destroyer( builder );
    }
    #endregion
    #endregion

    #region WCS
    /// <summary>
    /// Sets the Work Coordinate System of the Display Part to match
    /// the Block's origin and orientation
    /// </summary>
    /// <param name="block"></param>
    public static void _SetWcsToBlock( this Block block )
    {
      // Parts are compared by Tag, so the block must belong to the display part itself and not to
      // a component of it.
      if ( Globals._DisplayPart.Tag != block.OwningPart.Tag )
        throw new InvalidOperationException( @"The given block does not reside in the display part." );

      var origin = block._Origin();
      var orientation = block._Orientation();

      Globals._DisplayPart.WCS.SetOriginAndMatrix( origin, orientation );
    }

    public static void _SetWcsToBlock( this Block block, Component component )
    {
      if ( Globals._DisplayPart.Tag != component.OwningPart.Tag )
        throw new InvalidOperationException( @"The component does not reside in the display part." );

      // An unloaded component has no Part prototype, so it is rejected before any block data is
      // read.
      if ( !( component.Prototype is Part proto ) )
        throw new InvalidOperationException( @"The given component is not loaded." );

      if ( block.OwningPart.Tag != proto.Tag )
        throw new InvalidOperationException( @"The given component's prototype is not the owning part of the block." );

      // Origin and orientation are in the prototype's coordinates and are mapped through the
      // component placement into absolute display-part space.
      var origin = block._Origin()._MapFromComponentToAbsolute( component );
      var orientation = block._Orientation()._MapFromComponentToAbsolute( component );

      Globals._DisplayPart.WCS.SetOriginAndMatrix( origin, orientation );
    }
    #endregion

    #region Set Origin, Lengths
    /// <summary>
    /// Numbers are turned into expression strings in the invariant culture, with a decimal point.
    /// </summary>
    public static void _SetOriginAndLengths( this Block block, Position newOrigin, double length, double width, double height )
      => block._SetOriginAndLengths( newOrigin, length.ToString(CultureInfo.InvariantCulture), width.ToString(CultureInfo.InvariantCulture), height.ToString(CultureInfo.InvariantCulture) );

    /// <summary>
    /// The strings become the right-hand sides of the block's expressions, so formulas or
    /// expression names can be passed as well as numbers.
    /// </summary>
    public static void _SetOriginAndLengths( this Block block, Position newOrigin, string length, string width, string height )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        builder.SetOriginAndLengths( newOrigin, length, width, height );
        builder.Commit();

        // Globals.Update runs after Commit so the model reflects the new origin and sizes.
        Globals.Update();
      }
    }

    public static void _SetOrigin( this Block block, Position newOrigin )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        builder.Origin = newOrigin;
        builder.Commit();

        Globals.Update();
      }
    }

    public static void _FlipLengthAndWidth( this Block block )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        // The right-hand-side text is swapped rather than the values, so formulas survive.
        // Example: length "10" and width "p5*2" become length "p5*2" and width "10".
        var originalLength = builder.Length.RightHandSide;
        var originalWidth = builder.Width.RightHandSide;

        builder.SetLength( originalWidth );
        builder.SetWidth( originalLength );

        builder.Commit();
        Globals.Update();
      }
    }
    #endregion

    #region NX Expressions
    /// <summary>
    /// Ask for the expression of the length of the given block
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public static Expression _LengthExpression( this Block block )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        // Returns the Length expression object taken from the builder. The builder is disposed
        // when the using block exits.
        return builder.Length;
      }
    }

    /// <summary>
    /// Ask for the expression of the width of the given block
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public static Expression _WidthExpression( this Block block )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        return builder.Width;
      }
    }

    /// <summary>
    /// Ask for the expression of the height of the given block
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public static Expression _HeightExpression( this Block block )
    {
      var builder = block._OwningPart().Features.CreateBlockFeatureBuilder( block );
      using ( builder._Using() )
      {
        return builder.Height;
      }
    }

    /// <summary>
    /// These helpers return the expression text, such as a formula, not the evaluated number.
    /// </summary>
    public static string _LengthString( this Block block ) => block._LengthExpression().RightHandSide;
    public static string _WidthString( this Block block ) => block._WidthExpression().RightHandSide;
    public static string _HeightString( this Block block ) => block._HeightExpression().RightHandSide;
    #endregion
  }
}
