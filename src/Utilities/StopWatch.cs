namespace TalvaZa.Utilities
{
  /// <summary>
  /// Times a run of a ufunc.
  /// </summary>
  public class StopWatch
  {
    private static readonly System.Diagnostics.Stopwatch Watch = new System.Diagnostics.Stopwatch();

    public static void Start() => Watch.Restart();

    public static void Stop() => Watch.Stop();

    public static string GetTime() => Watch.Elapsed.ToString();
  }
}
