/*
 * Common contract for file and directory wrappers. It mirrors the name, existence, timestamp,
 * delete and refresh members of System.IO's FileSystemInfo.
 */
namespace ObbeNex.AcrIOReplacement;

public interface MFFSFileSystemInfo
{

    string FullName { get; }
    string Name { get; }

    string Extension { get; }

    bool Exists { get; }

    DateTime LastAccessTime { get; }

    DateTime LastWriteTime { get; }

    DateTime CreationTime { get; }

    void Delete();

    void Refresh();

}
