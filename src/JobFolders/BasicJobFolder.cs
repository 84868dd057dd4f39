namespace TalvaZa.JobFolders
{
  /// <summary>
  /// Object containing information about a job folder, such as a parent directory, job number, and job directory name.
  /// </summary>
  public class BasicJobFolder : IBasicJobFolder
  {
    /// <summary>
    /// JobPath is built once here, so later property values never change it.
    /// </summary>
    public BasicJobFolder(string parentDirectory, string jobDirectoryName, string jobNumber)
    {
      ParentDirectory = parentDirectory;
      JobDirectoryName = jobDirectoryName;
      JobNumber = jobNumber;
      // For example, "G:\ATS" and "123456" give "G:\ATS\123456". A trailing backslash on the
      // parent is not trimmed.
      JobPath = ParentDirectory + "\\" + JobDirectoryName;
    }

    /// <summary>
    /// Gets the parent directory.
    /// </summary>
    public string ParentDirectory { get; }
    /// <summary>
    /// Gets the job directory name.
    /// </summary>
    public string JobDirectoryName { get; }
    /// <summary>
    /// Gets the job path.
    /// </summary>
    public string JobPath { get; }
    /// <summary>
    /// Gets the job number.
    /// </summary>
    public string JobNumber { get; }
  }
}
