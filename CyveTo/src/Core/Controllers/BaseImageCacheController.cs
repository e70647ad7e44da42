/*
 * Downloads images for entities into a folder on disk and tracks each file with a TEntityImage
 * record in Cache, keyed by entity id and optional size. Subclasses supply the folder and the
 * download. FetchImage skips the download while a matching unexpired record exists, and SaveImage
 * writes the file before replacing the records. A semaphore caps how many fetches run at once, and
 * the public delete methods remove files and records on a background task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldenia.Core.DL;
using CyveTo.Core.BL.Contracts;
using CyveTo.Core.BL.Images;
using PCLStorage;

namespace CyveTo.Core.Controllers
{
    public abstract class BaseImageCacheController<TEntity, TEntityImage> 
        where TEntity : Entity 
        where TEntityImage : Image, new()
    {
        /// <summary>
        /// This is read in the base constructor. An override declared with an initializer, such as
        /// the 10 in CaptureController, already holds its value there, because derived initializers
        /// run before the base constructor.
        /// </summary>
        protected virtual int MaxCount { get; } = 25;

        private SemaphoreSlim _fetchImageSemaphore;
        public FileController FileController => FileController.Instance;

        public BaseImageCacheController()
        {
            // Up to MaxCount FetchImage calls proceed together; the rest wait in WaitAsync until a
            // slot is released in finally.
            _fetchImageSemaphore = new SemaphoreSlim(MaxCount, MaxCount);
        }

        protected abstract IFolder GetFolder();

        protected abstract Task<byte[]> GetBytes(TEntity entity, int? size = null);

        public async Task<bool> FetchImage(TEntity entity, int? size = null)
        {
            try
            {
                await _fetchImageSemaphore.WaitAsync();
                //Check if we already have an image in cache
                var currentImage = Cache.GetItems<TEntityImage>().Where(p => p.EntityId == entity.Id && p.Size == size).FirstOrDefault();
                // A cache hit returns true without downloading. An expired record falls through
                // and is replaced.
                if(currentImage != null && !currentImage.IsExpired)
                    return true;

                //Retrieve the picture
                var bytes = await GetBytes(entity, size);
                if (bytes == null)
                    return false;

                //Save the image to local storage
                return await SaveImage(entity, bytes, size);
            }
            catch (Exception)
            {
                // Any failure during lookup, download or save is reported as false instead of
                // thrown.
                return false;
            }
            finally
            {
                _fetchImageSemaphore.Release();
            }
        }

        private async Task<bool> SaveImage(TEntity entity, byte[] bytes, int? size = null)
        {
            // File names must match those built in DeleteImage and in the subclasses' GetImage. Id
            // 42 with size 200 gives "42_200.jpg"; with no size it gives "42.jpg".
            var fileName = entity.Id + (size.HasValue ? $"_{size}" : "") + ".jpg";
            var success = await (FileController.SaveFile(GetFolder(), bytes, fileName, false));
            // On a failed write the old cache records are kept, so a previously stored image stays
            // tracked.
            if (!success)
                return false;

            //Remove any corresponding images of this size from our cache
            Cache.DeleteItems(Cache.GetItems<TEntityImage>().Where(p => p.EntityId == entity.Id && p.Size == size).ToArray());

            //Save the image as a new record in our cache
            var image = new TEntityImage()
            {
                EntityId = entity.Id,
                FetchedOn = DateTime.Now,
                Size = size
            };
            Cache.SaveItem(image);
            return success;
        }

        private async Task<bool> DeleteImage(TEntityImage image)
        {
            var fileName = image.EntityId + (image.Size.HasValue ? $"_{image.Size}" : "") + ".jpg";
            var success = await FileController.Instance.DeleteFile(GetFolder(), fileName, false);

            // The record is removed even when the file deletion failed.
            Cache.DeleteItem(image);
            return success;
        }

        /// <summary>
        /// Returns as soon as the background task starts; callers are not told when or whether
        /// deletion finished.
        /// </summary>
        public void DeleteExpiredImages()
        {
            var task = Task.Run(async () =>
            {
                await DeleteImages(Cache.GetItems<TEntityImage>().Where(q => q.IsExpired).ToArray());
            });
        }

        public void DeleteAllImages()
        {
            var task = Task.Run(async () =>
            {
                await DeleteImages(Cache.GetItems<TEntityImage>().ToArray());
            });
        }

        private async Task DeleteImages(TEntityImage[] images)
        {
            if (images == null || !images.Any())
                return;

            // Select is lazy, so each DeleteImage starts only when the loop reaches it, and
            // deletions run one after another.
            var tasks = images.Select(i => DeleteImage(i));
            foreach (var task in tasks)
            {
                await task;
            }
        }
    }
}
