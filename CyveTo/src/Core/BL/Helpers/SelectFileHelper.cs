/*
 * Guides the user through choosing an image for a capture. C_FileChoices clears any capture and
 * shows a dialog with select, skip and cancel. Selecting first requests storage, photos and camera
 * permission, then opens a media picker limited to the granted sources. The picked bytes either go
 * to the optional callback or feed a capture: with no capture yet, a new one opens the species
 * screen when the picker reports a location and the location screen otherwise. Skipping goes
 * straight to the location screen with the existing capture or a new one.
 */
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels;
using CyveTo.Core.ViewModels.Captures;

namespace CyveTo.Core.BL.Helpers
{
    public class SelectFileHelper : ITranslatable
    {
        public AppViewModel ViewModel { get; }
        public CaptureHelper CaptureHelper { get; set; }
        public bool ArrivedFromRightMenu { get; set; }
        /// <summary>
        /// When set, picked bytes go only to this callback; no capture is built and no navigation
        /// happens.
        /// </summary>
        System.Action<byte[]> Callback { get; set; }

        [Translate("Common_SelectFileSource")]
        public string T_SelectFileSource { get; private set; }
        [Translate("Common_Close")]
        public string T_Close { get; private set; }
        [Translate("Common_NoPermission_Title")]
        public string T_NoPermission_Title { get; private set; }
        [Translate("Common_NoPermission_Body")]
        public string T_NoPermission_Body { get; private set; }
        [Translate("Common_AddCapture")]
        public string T_AddCapture { get; private set; }
        [Translate("Common_SelectFile")]
        public string T_SelectFile { get; private set; }
        [Translate("Common_SkipFile")]
        public string T_SkipFile { get; private set; }
        [Translate("Common_File")]
        public string T_File { get; private set; }
        [Translate("Common_Cancel")]
        public string T_Cancel { get; private set; }

        public SelectFileHelper(AppViewModel viewModel, CaptureHelper captureHelper = null, System.Action<byte[]> callback = null)
        {
            this.InternalSetTranslations();
            ViewModel = viewModel;
            CaptureHelper = captureHelper;
            Callback = callback;

            C_FileChoices = new CyveTo.Core.Commands.Command(p =>
            {
                // Clearing the capture makes the later pick or skip start a fresh capture instead
                // of reusing one passed to the constructor.
                CaptureHelper = null;
                DialogController.RaiseDialog(T_File, string.Empty, C_SelectFile, C_SkipFile, new DialogCancelCommand { Text = T_Cancel });
            }) { Text = T_AddCapture };
            // Requests all three permissions together; OnPermissionGranted then receives the
            // granted set.
            C_SelectFile = new RequestPermissionCommand<AppViewModel>(PermissionType.Storage | PermissionType.Photos | PermissionType.Camera, ViewModel, OnPermissionGranted) { Text = T_SelectFile };
            C_SkipFile = new CyveTo.Core.Commands.Command(DoSkipFile) { Text = T_SkipFile };
        }

        public ZaldeniaCommand C_FileChoices { get; }
        public ZaldeniaCommand C_SelectFile { get; }
        public ZaldeniaCommand C_SkipFile { get; }

        void DoSkipFile(object obj)
        {
            if (CaptureHelper == null)
            {
                CaptureHelper = new CaptureHelper { Capture = new Capture() };
            }

            // The tuple carries the capture together with ArrivedFromRightMenu for the location
            // screen.
            BaseNavigationController.Instance.Navigate<LocationViewModel>(ViewModel, new System.Tuple<CaptureHelper, bool>(CaptureHelper, ArrivedFromRightMenu));
        }

        /// <summary>
        /// Each granted permission enables its pick source (storage or photos the gallery); if
        /// none of them is granted, an error dialog shows instead.
        /// </summary>
        void OnPermissionGranted(Zaldenia.Core.PermissionType typesGranted, object sender, RequestPermissionEventArgs args)
        {
            var pickFile = false;
            // Starts with no sources. Example: only Photos granted gives Gallery alone, while
            // Camera plus Storage gives Camera | Gallery.
            MediaPickType types = 0;
            if (typesGranted.HasFlag(Zaldenia.Core.PermissionType.Camera))
            {
                types |= Zaldenia.Core.MediaPickType.Camera;
                pickFile = true;
            }
            if (typesGranted.HasFlag(Zaldenia.Core.PermissionType.Storage) || typesGranted.HasFlag(Zaldenia.Core.PermissionType.Photos))
            {
                pickFile = true;
                types |= Zaldenia.Core.MediaPickType.Gallery;
            }

            if (pickFile)
            {
                // Passes a JPEG mime type to the picker; the chosen file comes back through
                // OnFileSelected.
                InteractionController.PickMedia(this, T_SelectFileSource, string.Empty, new[] { "Image/jpeg" }, types, OnFileSelected);
            }
            else
            {
                DialogController.RaiseDialog(T_NoPermission_Title, T_NoPermission_Body, new DialogCancelCommand { Text = T_Close });
            }
        }

        /// <summary>
        /// Three outcomes: with a callback the bytes are passed on; with no capture a new one is
        /// started and the user moves on; with an existing capture only its image is replaced,
        /// without navigating.
        /// </summary>
        public async void OnFileSelected(MediaInteractionPickedEventArgs args)
        {
            if (Callback != null)
            {
                Callback(args.Bytes);
            }
            else
            {
                if (CaptureHelper == null)
                {
                    CaptureHelper = new CaptureHelper { Image = args.Bytes, Capture = new Capture() };
                    // When the picker reports a location, it is copied into the capture and the
                    // location screen is skipped in favour of species selection.
                    if (args.Location != null)
                    {
                        CaptureHelper.Location = args.Location;

                        // The current user's profile sets the default for ShareLocation; if the
                        // profile or its settings are missing, the flag stays false.
                        User user = await ProfileApiParser.Instance.Get(AccountController.Instance.CurrentAccount.User.Id);
                        if(user?.Settings != null)
                        {
                            CaptureHelper.ShareLocation = user.Settings.ShareLocationAutomatically;
                        }

                        BaseNavigationController.Instance.Navigate<SelectSpecieViewModel>(ViewModel, CaptureHelper);

                        // Returns so the location screen below is not opened as well.
                        return;
                    }
                    BaseNavigationController.Instance.Navigate<LocationViewModel>(ViewModel, new System.Tuple<CaptureHelper, bool>(CaptureHelper, ArrivedFromRightMenu));
                }
                else
                {
                    CaptureHelper.Image = args.Bytes;
                }
            }
        }
    }
}
