/*
 * Creates and updates fish captures on the server and caches their pictures on disk through the
 * base image cache. Store and Update chain several API calls: location, capture and picture, plus
 * best-capture for updates. Each returns a CreateCaptureResponse whose Message names the step that
 * failed. A failed picture upload still counts as success, because the capture itself was saved.
 * Reactions and ratings are sent for the current account's user, and the fetch methods download a
 * capture's first picture at full, thumbnail or profile-thumbnail size.
 */
using Zaldenia.Core.Common;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.BL.Images;
using CyveTo.Core.SAL;
using PCLStorage;
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace CyveTo.Core.Controllers
{
    public class CaptureController : BaseImageCacheController<Picture, CaptureImage>
    {
        public static readonly CaptureController Instance = new CaptureController();
        
        /// <summary>
        ///     Creates a new capture and store it on the server
        /// </summary>
        /// <param name="captureHelper"></param>
        public async Task<CreateCaptureResponse> Store(CaptureHelper captureHelper)
        {
            // A capture supplied by the helper is reused and filled in; otherwise a blank one is
            // created.
            var capture = captureHelper.Capture ?? new Capture();
            // The location is stored first because the capture refers to the stored location. If
            // that fails, nothing else is sent.
            var newLocation = await LocationApiParser.Instance.Store(new FishLocation(captureHelper.Location, captureHelper.ShareLocation));
            
            if (newLocation == null)
                return new CreateCaptureResponse()
                {
                    Success = false,
                    Message = "CreateCapture_CouldNotCreateLocation".BaseTranslate()
                };

            capture.Location = newLocation;
            // A species without an id has no stored record, so only its name is kept as free text.
            if (captureHelper.Specie.Id != null)
            {
                capture.CaughtSpecies = captureHelper.Specie;
            }
            else
            {
                capture.AlternateSpeciesValue = captureHelper.Specie.Name;
            }
            // Only the id is set, so the server gets a reference to the current user rather than a
            // full copy. CurrentAccount.User must not be null here.
            capture.Owner = new User() { Id = AccountController.Instance.CurrentAccount.User.Id };
           
            // New captures are created unshared whatever the helper holds; only location sharing
            // comes from the helper.
            capture.Share = ShareWith.Nobody;
            capture.ShareLocation = captureHelper.ShareLocation;
            capture.Created = DateTime.UtcNow;
            // CaughtOn is set to the moment of storing, not taken from the helper.
            capture.CaughtOn = GetCorrectDateTime(DateTime.Now);

            var newCapture = await CaptureApiParser.Instance.Store(capture);
            if (newCapture == null)
                return new CreateCaptureResponse()
                {
                    Success = false,
                    Message = "CreateCapture_CouldNotCreateCapture".BaseTranslate()
                };

            // A failed picture upload returns Success true with the capture and a message, so
            // callers keep the created capture.
            if (captureHelper.Image != null)
            {
                var picture = await CaptureApiParser.Instance.StoreImage(newCapture, captureHelper.Image);
                if (picture == null)
                    return new CreateCaptureResponse()
                    {
                        Capture = newCapture,
                        Success = true,
                        Message = "CreateCapture_CouldNotCreatePicture".BaseTranslate()
                    };
            }

            return new CreateCaptureResponse()
            {
                Capture = newCapture,
                Success = true,
            };
        }

        /// <summary>
        ///     Updates a capture and stores it on the server
        /// </summary>
        /// <param name="captureHelper"></param>
        public async Task<CreateCaptureResponse> Update(CaptureHelper captureHelper)
        {
            // The helper's Capture must be set here; unlike Store, there is no fallback to a new
            // one.
            var capture = captureHelper.Capture;
            FishLocation updatedLocation = null;

            // With no new location, the capture's existing one is sent unchanged.
            if (captureHelper.Location != null)
            {
                if (capture.Location == null)
                {
                    updatedLocation = await LocationApiParser.Instance.Store(new FishLocation(captureHelper.Location, captureHelper.ShareLocation));
                }
                else
                {
                    //Update values
                    capture.Location.Latitude = captureHelper.Location.Lat;
                    capture.Location.Longitude = captureHelper.Location.Lon;
                    capture.Location.Share = captureHelper.ShareLocation;
                    updatedLocation = await LocationApiParser.Instance.Update(capture.Location);
                }
            }

            // If storing or updating the location returned null, the capture keeps its local
            // location object, including values just assigned in the else branch.
            if (updatedLocation != null)
                capture.Location = updatedLocation;

            capture.ShareLocation = captureHelper.ShareLocation;
            // A missing CaughtOn is filled with the current time. An existing one is normalised to
            // UTC again.
            capture.CaughtOn = GetCorrectDateTime(capture.CaughtOn ?? DateTime.Now);
            var updatedCapture = await CaptureApiParser.Instance.Update(capture);
            if (updatedCapture == null)
                return new CreateCaptureResponse()
                {
                    Success = false,
                    Message = "UpdateCapture_CouldNotUpdateCapture".BaseTranslate()
                };

            if (captureHelper.Image != null)
            {
                var picture = await CaptureApiParser.Instance.StoreImage(updatedCapture, captureHelper.Image);
                if (picture == null)
                    return new CreateCaptureResponse()
                    {
                        Capture = updatedCapture,
                        Success = true,
                        Message = "UpdateCapture_CouldNotUpdatePicture".BaseTranslate()
                    };

                // Only the first picture is replaced, once the new one is stored; a capture keeps
                // at most one picture here.
                if (updatedCapture.HasPictures)
                    await PictureApiParser.Instance.DeletePicture(updatedCapture.Pictures.First());
            }

            // The best-capture result is not checked, so this step cannot turn the response into a
            // failure.
            if (captureHelper.IsBestCapture)
            {
                await ProfileApiParser.Instance.SetBestCapture(AccountController.Instance.CurrentAccount.User.Id,
                    updatedCapture);
            }

            return new CreateCaptureResponse()
            {
                Capture = updatedCapture,
                Success = true
            };
        }

        public async Task<Reaction> AddReaction(Capture capture, string message)
        {
            // Only ids are set on Commenter and FishCatch, and both timestamps use UTC now.
            var reaction = new Reaction()
            {
                Commenter = new User() { Id = AccountController.Instance.CurrentAccount.User.Id },
                Contents = message,
                PublicationDateTime = DateTime.UtcNow,
                ModificationDateTime = DateTime.UtcNow,
                FishCatch = new Capture() { Id = capture.Id }
            };
            return await CaptureApiParser.Instance.AddReaction(capture, reaction);
        }


        public async Task<Rating> AddRating(Capture capture, double score)
        {
            // Unlike AddReaction, the whole capture object is attached as FishCatch.
            var rating = new Rating()
            {
                Owner = new User()
                {
                    Id = AccountController.Instance.CurrentAccount.User.Id
                },
                FishCatch = capture,
                Score = score
            };

            return await CaptureApiParser.Instance.AddRating(capture, rating);
        }



       /// <summary>
       /// Allows ten concurrent picture fetches instead of the base default of 25.
       /// </summary>
       protected override int MaxCount { get; } = 10;

        /// <summary>
        /// Fetches the first picture at full size (no size value). It is stored as
        /// "{pictureId}.jpg", the name GetImage reads.
        /// </summary>
        public async Task<bool> FetchImage(Capture capture)
        {
            if (capture == null)
                return false;

            if (!capture.HasPictures)
                return false;

            return await FetchImage(capture.Pictures.First());
        }

        public async Task<bool> FetchThumbnail(Capture capture)
        {
            if (capture == null)
                return false;

            if (!capture.HasPictures)
                return false;

            return await FetchImage(capture.Pictures.First(), Constants.CaptureThumbnailSize);
        }
        
        public async Task<bool> FetchProfileThumbnail(Capture capture)
        {
            if (capture == null)
                return false;

            if (!capture.HasPictures)
                return false;

            return await FetchImage(capture.Pictures.First(), Constants.CaptureProfileThumbnailSize);
        }
        /// <summary>
        /// Reads only the file on disk and never downloads; it depends on FetchImage having stored
        /// the full-size picture first.
        /// </summary>
        public async Task<byte[]> GetImage(Capture capture)
        {
            if (capture == null || !capture.HasPictures)
                return null;

            return await FileController.Instance.GetFile(GetFolder(), capture.Pictures.First().Id + ".jpg", false);
        }

        protected override IFolder GetFolder()
        {
            return FileController.Instance.CaptureFolder;
        }

        protected override Task<byte[]> GetBytes(Picture entity, int? size = null)
        {
            if (size.HasValue)
                return PictureApiParser.Instance.GetPicture(entity, size.Value);
            return PictureApiParser.Instance.GetPicture(entity);
        }

        /// <summary>
        /// Normalises to UTC with whole seconds by formatting and reparsing in a fixed day-month
        /// culture. For example, local 14:30:15.678 at UTC+2 becomes "dd-MM-yyyy 12:30:15" and
        /// returns 12:30:15. ToUniversalTime treats an Unspecified kind as local time. If parsing
        /// fails, the current UTC time is returned.
        /// </summary>
        private DateTime GetCorrectDateTime(DateTime dateTime)
        {
            var dutch = CultureInfo.CreateSpecificCulture("nl-NL");
            var utcText = dateTime.ToUniversalTime().ToString("dd-MM-yyyy HH:mm:ss", dutch.DateTimeFormat);
            if (!DateTime.TryParse(utcText, dutch.DateTimeFormat, DateTimeStyles.None, out var parsed))
            {
                return DateTime.UtcNow;
            }

            // The parsed value is already UTC but has Unspecified kind; it is marked UTC, so it is
            // not shifted once more by the device offset.
            return DateTime.SpecifyKind(parsed, DateTimeKind.Utc);
        }
    }
}
