using CyveTo.Core.BL;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.ViewModels.Helpers;
using System;
using System.Threading.Tasks;

namespace CyveTo.Core.ViewModels.Captures
{
    /// <summary>
    /// select specie view model
    /// </summary>
    /// <seealso cref="SpecieListViewModel" />
    public class SelectSpecieViewModel : SpecieListViewModel
    {
        /// <summary>
        /// Gets or sets the capture helper.
        /// </summary>
        /// <value>
        /// The capture helper.
        /// </value>
        public CaptureHelper CaptureHelper { get; set; }

        /// <summary>
        /// Sets the parameter.
        /// </summary>
        /// <param name="Parameter">The parameter.</param>
        protected override void SetParameter(object Parameter)
        {
            // Only a CaptureHelper is accepted; anything else throws.
            if (Parameter is CaptureHelper c)
            {
                CaptureHelper = c;
                // A species chosen earlier in this flow takes precedence over the one stored on
                // the capture.
                SelectedSpecie = c.Specie ?? c.Capture.SpecieHelper;
                AddSearchTerm = true;
                return;
            }

            throw new System.NotSupportedException("Parameter is not a CaptureHelper");
        }

        /// <summary>
        /// Creates the commands.
        /// </summary>
        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_ItemTapped = new Command(DoItemTapped);
        }

        /// <summary>
        /// Does the item tapped.
        /// </summary>
        /// <param name="obj">The object.</param>
        private async void DoItemTapped(object obj)
        {
            if (!(obj is Specie s))
            {
                return;
            }

            // The species is set on the shared helper before saving, so the store call and the
            // previous screen both see it.
            CaptureHelper.Specie = s;
            if (CaptureHelper.IsCreate)
            {
                // save capture to backend
                await Save();

            }
            else
            {
                GoBack();
            }
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        private async Task Save()
        {
            try
            {
                IsLoading = true;

                var result = await CaptureController.Instance.Store(CaptureHelper);
                // Success with no message goes straight to the new catch's details; success with a
                // message waits for the user to dismiss the dialog before navigating. Both paths
                // set the updated-captures flag so catch lists reload.
                if (result.Success && result.Message == null)
                {
                    SetUpdatedCaptures();
                    IsLoading = false;

                    Navigate<DetailViewModel>(Tuple.Create(result.Capture.Id, true));
                    ShowRating();
                }
                else if (result.Success)
                {
                    SetUpdatedCaptures();
                    IsLoading = false;

                    // navigate to new detail page
                    ShowDialog(result.Message, new Command(p =>
                    {
                        Navigate<DetailViewModel>(Tuple.Create(result.Capture.Id, true));
                        ShowRating();
                    })
                    {
                        Text = T_Ok
                    });

                }
                else
                {
                    // On failure nothing is flagged and the user stays here, so another species
                    // can be tapped to retry.
                    IsLoading = false;

                    ShowDialog(result.Message, new Zaldenia.Core.Commands.DialogCancelCommand
                    {
                        Text = T_Close
                    });
                }
            }
            finally
            {
                // Guarantees the loading state clears even when Store throws, because the branches
                // above are skipped then.
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Shows the dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="command">The command.</param>
        private void ShowDialog(string message, Zaldenia.Core.Commands.ZaldeniaCommand command)
        {
            RaiseDialog(string.Empty, message, command);
        }

        /// <summary>
        /// Sets the UpdatedCaptures flag.
        /// </summary>
        private void SetUpdatedCaptures()
        {
            // Persisted straight away so the flag still holds if the app stops before the lists
            // are refreshed.
            Account.UpdatedCaptures = true;
            Account.Save();
        }

        /// <summary>
        /// Shows the rating.
        /// </summary>
        private async void ShowRating()
        {
            // Waits one second so the rating prompt appears after the details navigation rather
            // than competing with it.
            await Task.Delay(1000);
            await AccountController.Instance.RateApp();
        }
    }
}
