/*
 * Wraps any NX builder in a Destroyer for use in using blocks.
 */
using NXOpen;
using TalvaZa.Utilities;

namespace TalvaZa.Extensions
{
  public static class Extensions_Builder
  {
    public static Destroyer _Using( this Builder builder ) => new Destroyer( builder );
  }
}
