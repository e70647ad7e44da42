// Stand-in for PCLStorage: files and folders on System.IO, LocalStorage being the app data folder.
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    /// <summary>
    /// Two members only; PCLStorage also has GenerateUniqueName and FailIfExists.
    /// </summary>
    public enum CreationCollisionOption
    {
        ReplaceExisting,
        OpenIfExists
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }

    /// <summary>
    /// PCLStorage's IFileSystem also has RoamingStorage and lookups by path; only LocalStorage is
    /// here.
    /// </summary>
    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    /// <summary>
    /// Part of PCLStorage's IFolder; the real one also has Name and calls to get, list and delete
    /// folders and to list files.
    /// </summary>
    public interface IFolder
    {
        string Path { get; }
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
    }

    /// <summary>
    /// PCLStorage's IFile also has Name, RenameAsync and MoveAsync.
    /// </summary>
    public interface IFile
    {
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new PhoneFileSystem();

        private class PhoneFileSystem : IFileSystem
        {
            public IFolder LocalStorage => new Folder(Stubs.Phone.DataFolder);
        }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file) => File.ReadAllTextAsync(file.Path);

        public static Task WriteAllTextAsync(this IFile file, string contents) => File.WriteAllTextAsync(file.Path, contents);
    }

    internal class Folder : IFolder
    {
        public Folder(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound);
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("File not found", path);
            }

            return Task.FromResult<IFile>(new PhoneFile(path));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            new FileStream(path, option == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, PhoneFile.Share).Dispose();
            return Task.FromResult<IFile>(new PhoneFile(path));
        }

        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }

            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }
    }

    internal class PhoneFile : IFile
    {
        public PhoneFile(string path)
        {
            Path = path;
        }

        /// <summary>
        /// Android's file system locks nothing: every reader and writer may open a file at once.
        /// </summary>
        internal const FileShare Share = FileShare.ReadWrite | FileShare.Delete;

        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
        {
            return Task.FromResult<Stream>(fileAccess == FileAccess.Read
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, Share)
                : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, Share));
        }

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}
