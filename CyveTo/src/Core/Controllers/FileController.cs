using System;
using System.IO;
using System.Threading.Tasks;
using PCLStorage;
using FileAccess = PCLStorage.FileAccess;

namespace CyveTo.Core.Controllers
{
    /// <summary>
    /// The image cache folders in local storage, and byte files in them.
    /// </summary>
    public class FileController
    {
        public static readonly FileController Instance = new FileController();

        public IFolder CaptureFolder { get; private set; }
        public IFolder UserFolder { get; private set; }
        public IFolder SpecieFolder { get; private set; }

        /// <summary>
        /// Opens the three cache folders, creating them on first use.
        /// </summary>
        public async Task Init()
        {
            var storage = FileSystem.Current.LocalStorage;
            CaptureFolder = await storage.CreateFolderAsync(Constants.CaptureImageFolder, CreationCollisionOption.OpenIfExists);
            UserFolder = await storage.CreateFolderAsync(Constants.UserImageFolder, CreationCollisionOption.OpenIfExists);
            SpecieFolder = await storage.CreateFolderAsync(Constants.SpecieImageFolder, CreationCollisionOption.OpenIfExists);
        }

        /// <summary>
        /// Writes the bytes, replacing an existing file. Failures give false, or are thrown when
        /// throwOnError is set; the same holds for GetFile and DeleteFile.
        /// </summary>
        public async Task<bool> SaveFile(IFolder folder, byte[] bytes, string fileName, bool throwOnError)
        {
            try
            {
                var file = await folder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
                using (var stream = await file.OpenAsync(FileAccess.ReadAndWrite))
                {
                    await stream.WriteAsync(bytes, 0, bytes.Length);
                }
                return true;
            }
            catch (Exception) when (!throwOnError)
            {
                return false;
            }
        }

        /// <summary>
        /// Null when the file is missing.
        /// </summary>
        public async Task<byte[]> GetFile(IFolder folder, string fileName, bool throwOnError)
        {
            try
            {
                if (await folder.CheckExistsAsync(fileName) == ExistenceCheckResult.NotFound)
                    return null;

                var file = await folder.GetFileAsync(fileName);
                using (var stream = await file.OpenAsync(FileAccess.Read))
                using (var memory = new MemoryStream())
                {
                    await stream.CopyToAsync(memory);
                    return memory.ToArray();
                }
            }
            catch (Exception) when (!throwOnError)
            {
                return null;
            }
        }

        /// <summary>
        /// A missing file counts as deleted.
        /// </summary>
        public async Task<bool> DeleteFile(IFolder folder, string fileName, bool throwOnError)
        {
            try
            {
                if (await folder.CheckExistsAsync(fileName) != ExistenceCheckResult.NotFound)
                    await (await folder.GetFileAsync(fileName)).DeleteAsync();
                return true;
            }
            catch (Exception) when (!throwOnError)
            {
                return false;
            }
        }
    }
}
