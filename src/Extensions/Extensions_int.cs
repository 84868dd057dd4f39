/*
 * Left-pads a non-negative integer with zeros, for example 7 with padLength 3 gives "007". Longer
 * numbers are returned unchanged.
 */
using System;

namespace TalvaZa.Extensions
{
	public static class Extensions_int
	{
		public static string _PadInt(this int integer, int padLength)
		{
			if (integer < 0) throw new System.ArgumentOutOfRangeException(nameof(integer), "You cannot pad a negative integer.");
			if (padLength < 1) throw new ArgumentOutOfRangeException(nameof(padLength), "You cannot have a pad length of less than 1.");

			string output = String.Format("{0}", integer);
			// The counter allows at most 101 prepended zeros and throws TimeoutException on the
			// 102nd.
			int i = 0; while (output.Length < padLength) { output = "0" + output; if (i++ > 100) throw new TimeoutException(nameof(_PadInt)); }
			return output;
		}
	}
}
