/*
 * Updates the current user's profile, settings and avatar on the server in that order. It also
 * caches avatar pictures at two fixed sizes through the base image cache. Update returns a
 * UserResponse naming the first failing step. A failed avatar upload still counts as success,
 * because the profile and settings were already saved.
 */
using Zaldenia.Core.Common;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.BL.Images;
using CyveTo.Core.SAL;
using PCLStorage;
using System.Threading.Tasks;

namespace CyveTo.Core.Controllers
{
    public class UserController : BaseImageCacheController<Picture, UserImage>
    {
        public static readonly UserController Instance = new UserController();

        /// <summary>
        /// Allows ten concurrent avatar fetches instead of the base default of 25.
        /// </summary>
        protected override int MaxCount { get; } = 10;

        /// <summary>
        ///     Updates the user and stores it on the server
        /// </summary>
        /// <param name="user"></param>
        /// <param name="image"></param>
        /// <param name="emailChanged">If true, this functions will  update the credentials of the user with the new given email. Should be true if the email of the user is changed.</param>
        public async Task<UserResponse> Update(User user, byte[] image = null, bool emailChanged = false)
        {
            var updatedUser = await ProfileApiParser.Instance.Update(user);
            if (updatedUser == null)
                return new UserResponse()
                {
                    Success = false,
                    Message = "UpdateUser_CouldNotUpdateUser".BaseTranslate()
                };

            // The stored login credentials take the email returned by the server, so RefreshToken
            // keeps working. The result of that update is ignored.
            if (emailChanged)
                await AccountController.Instance.UpdateEmail(updatedUser.Email);

            // Settings come from the input user, not from the server's reply, and are sent for the
            // updated user.
            var updatedSettings = await ProfileApiParser.Instance.UpdateSettings(updatedUser, user.Settings);
            if (updatedSettings == null)
                return new UserResponse()
                {
                    Success = false,
                    User = updatedUser,
                    Message = "UpdateUser_CouldNotUpdateSettings".BaseTranslate()
                };

            // A null or empty image leaves the avatar as it is.
            if (image != null && image.Length > 0)
            {
                var picture = await ProfileApiParser.Instance.UpdateAvatar(user, image);
                if (picture == null)
                    return new UserResponse()
                    {
                        User = updatedUser,
                        Success = true,
                        Message = "UpdateUser_CouldNotUpdateAvatar".BaseTranslate()
                    };
            }

            return new UserResponse()
            {
                Success = true,
                User = updatedUser
            };
        }

        /// <summary>
        /// Unlike in CaptureController, avatars are always fetched at a fixed size, so no unsized
        /// file is stored.
        /// </summary>
        public async Task<bool> FetchImage(User user)
        {
            if (user == null)
                return false;

            if (!user.HasAvatar)
                return false;

            return await FetchImage(user.Avatar, Constants.UserImageSize);
        }

        public async Task<bool> FetchThumbnail(User user)
        {
            if (user == null)
                return false;

            if (!user.HasAvatar)
                return false;

            return await FetchImage(user.Avatar, Constants.UserThumbnailSize);
        }

        public async Task<byte[]> GetImage(User user)
        {
            // The avatar is downloaded first if needed. The name read,
            // "{avatarId}_{UserImageSize}.jpg", matches the one SaveImage built for that size.
            var success = await FetchImage(user);
            if (success)
                return await FileController.Instance.GetFile(GetFolder(), $"{user.Avatar.Id}_{Constants.UserImageSize}.jpg", false);
            return null;
        }

        protected override IFolder GetFolder()
        {
            return FileController.Instance.UserFolder;
        }

        protected override Task<byte[]> GetBytes(Picture entity, int? size = null)
        {
            if (size.HasValue)
                return PictureApiParser.Instance.GetPicture(entity, size.Value);
            return PictureApiParser.Instance.GetPicture(entity);
        }
    }
}
