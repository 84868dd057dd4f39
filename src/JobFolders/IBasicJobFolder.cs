/*
 * Describes a job folder by its parent directory, folder name, full path and job number.
 */
namespace TalvaZa.JobFolders
{
    public interface IBasicJobFolder
    {
        string ParentDirectory { get; }
        string JobDirectoryName { get; }
        string JobPath { get; }
        string JobNumber { get; }
    }
}
