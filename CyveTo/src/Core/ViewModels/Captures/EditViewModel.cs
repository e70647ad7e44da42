/*
 * Edits an existing capture through a list of section items, one per field, each with a default
 * taken from the loaded capture, a handler that reacts to edits and an OnSave that writes the
 * final value onto CaptureHelper.Capture. SetParameter builds the CaptureHelper that is shared
 * with the file, location and species pickers, and Reload copies the pickers' results back into
 * the matching sections. Load fetches the image and the owner's profile, which the image and
 * best-catch sections read as defaults. Saving runs every OnSave, sends the helper to
 * CaptureController and then returns or reports the server message, while delete asks first and
 * then returns to the main screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.Responses;
using Zaldenia.Core.ViewModels;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Sections;
using Zaldenia.Core.Attributes;
using System.Net.Http;
using CyveTo.Core.BL.Helpers;
using CyveTo.Core.Commands;
using CyveTo.Core.Controllers;
using CyveTo.Core.SAL;
using CyveTo.Core.ViewModels.Common;
using CyveTo.Core.ViewModels.Common.Helpers;
using ZaldeniaLocation = Zaldenia.Core.BL.Location;

namespace CyveTo.Core.ViewModels.Captures
{
	public class EditViewModel : DetailViewModel<Capture>
	{
		/// <summary>
		/// Section items kept so that callbacks, Reload and FileSelected can reach the field after
		/// CreateSectionItems has built it.
		/// </summary>
		SectionItem _sImage;
		SectionItem _sSelectDateTime;
		SectionItem _sLocation;
		SectionItem _sSpecie;
		SectionItem _sLength;
		SectionItem _sWeight;
		SectionItem _sDepth;

		SectionItem _sBestCatch;
		SectionItem _sShare;

		SectionItem _SelectDate;
		SectionItem _SelectTime;

		/// <summary>
		/// Set while the unsaved-changes question is open and after a successful save.
		/// </summary>
		public bool IsChangeDialogShowing;

		public SelectFileHelper SelectFileHelper { get; }

        public CaptureHelper CaptureHelper { get; set; }

		public byte[] ImageBytes { get; set; }

		public User CurrentUser { get; set; }

		public EditViewModel()
		{
			IsCacheable = false;
			// The SelectFileHelper hands picked image bytes back to FileSelected.
			SelectFileHelper = new SelectFileHelper(this, null, FileSelected);
		}

		protected override void SetParameter(object Parameter)
		{
			base.SetParameter(Parameter);

			// Relies on the base call having set CurrentItem; the helper holds that capture, so
			// every OnSave writes straight onto it.
			CaptureHelper = new CaptureHelper
			{
				Capture = CurrentItem,
				Location = CurrentItem.Location?.ToLocation(),
				ShareLocation = CurrentItem.ShareLocation
			};
			SelectFileHelper.CaptureHelper = CaptureHelper;
		}

		protected override async Task Load()
		{
			try
			{
				IsLoading = true;
				// CreateSectionItems reads ImageBytes and CurrentUser as defaults for the image
				// and best-catch sections, so both are fetched before base.Load.
				ImageBytes = await CaptureController.Instance.GetImage(CurrentItem);
				CurrentUser = await ProfileApiParser.Instance.Get(CurrentItem.Owner.Id);
				await base.Load();
			}
			finally
			{
				if (IsLoading)
					IsLoading = false;
			}
		}

		public override async Task Reload()
		{
			await base.Reload();

			// The species and location pickers receive CaptureHelper on navigation; a species left
			// unset there falls back to the capture's own species.
			_sSpecie.Value = CaptureHelper.Specie ?? CaptureHelper.Capture.SpecieHelper;

			if (CaptureHelper.Location != null)
			{
				FishLocation location;
				if (CaptureHelper.Capture.Location != null)
				{
					// Copying the existing location and overwriting only the coordinates and share
					// flag keeps its other fields, such as the spot name.
					location = CaptureHelper.Capture.Location.Copy();
					location.Latitude = CaptureHelper.Location.Lat;
					location.Longitude = CaptureHelper.Location.Lon;
					location.Share = CaptureHelper.ShareLocation;
				}
				else
                    location = new FishLocation(CaptureHelper.Location, CaptureHelper.ShareLocation);
				_sLocation.Value = location;
			}
		}

		void FileSelected(byte[] bytes)
		{
			// The helper always takes the bytes, even null, but the image section changes only
			// when it exists and the bytes are non-null.
			CaptureHelper.Image = bytes;

			if (_sImage != null && bytes != null)
				_sImage.Value = bytes;
		}

		protected override IEnumerable<SectionItem> CreateSectionItems()
		{
            yield return _sImage = new SectionItem
			{
				Type = SectionItemType.Image,
				CustomType = CustomSectionItemType.Image,
				DefaultValue = ImageBytes,
				OnTapped = SelectFileHelper.C_SelectFile
			};

			yield return _sSelectDateTime = new SplitSectionItem
			{
				Type = SectionItemType.Image,
				CustomType = CustomSectionItemType.SplitSectionDateTimeItem,
                SectionItems = new[]
				{
					_SelectDate = new DatePickerSectionItem
					{
						Placeholder = T_ChangeDate,
						DefaultValue = CurrentItem.CaughtOn?.ToLocalTime(),
						DisplayValue = CurrentItem.CaughtOn?.ToLocalTime().ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
						OnValueChanged = v =>
						{
							if (v is DateTime date)
							{
								_SelectDate.DisplayValue = date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
								// Reassigns the parent's value to itself so its setter runs after
								// a child's display text changes.
								_sSelectDateTime.Value = _sSelectDateTime.Value;
							}
						},
						OnSave = v =>
						{
							if (v is DateTime date)
							{
								// Keeps the stored hour, minute and second and takes only the day
								// from the picker; with no stored time, the current clock time is
								// used.
								var time = CaptureHelper.Capture.CaughtOn ?? DateTime.Now;
								CaptureHelper.Capture.CaughtOn = new DateTime(date.Year, date.Month, date.Day,
									time.Hour, time.Minute, time.Second);
							}
						}
					},
					_SelectTime = new TimePickerSectionItem
					{
						Placeholder = T_ChangeTime,
						DefaultValue = CurrentItem.CaughtOn?.ToLocalTime(),
						DisplayValue = CurrentItem.CaughtOn?.ToLocalTime().ToString("HH:mm", CultureInfo.InvariantCulture),
						OnValueChanged = v =>
						{
							if (v is DateTime date)
							{
								_SelectTime.DisplayValue = date.ToString("HH:mm", CultureInfo.InvariantCulture);
								_sSelectDateTime.Value = _sSelectDateTime.Value;
							}
						},
						OnSave = v =>
						{
							if (v is DateTime time)
							{
								// Hour and minute come from the picker, while the date and seconds
								// stay from the stored value or from now.
								var date = CaptureHelper.Capture.CaughtOn ?? DateTime.Now;
								CaptureHelper.Capture.CaughtOn = new DateTime(date.Year, date.Month, date.Day,
									time.Hour, time.Minute, date.Second);
							}
						}
					}
				}
			};

			yield return _sLocation = new SectionItem
			{
				Type = SectionItemType.Image,
				CustomType = CustomSectionItemType.SelectValue,
				Placeholder = T_Location_Set,
				Title = T_Location,
				DefaultValue = CurrentItem.Location,
				DisplayValue = CurrentItem.Location?.FishSpotName,
				OnValueChanged = v =>
				{
					_sLocation.DisplayValue = (v as FishLocation)?.FishSpotName;
					C_Save.CanExecute(v);
				},
				OnTapped = new Command(_ => { Navigate<LocationViewModel>(CaptureHelper); })
			};

			yield return _sSpecie = new SectionItem
			{
				Type = SectionItemType.Image,
				CustomType = CustomSectionItemType.SelectValue,
				Placeholder = T_Specie,
				Title = T_Specie,
				DefaultValue = CurrentItem.SpecieHelper,
				DisplayValue = CurrentItem.SpecieHelper?.Name,
				OnTapped = new Command(_ => { Navigate<SelectSpecieViewModel>(CaptureHelper); }),
				OnValueChanged = v =>
				{
					_sSpecie.DisplayValue = (v as Specie)?.Name;
					C_Save.CanExecute(v);
				},
				OnSave = v =>
				{
					// Non-Specie values are ignored and leave the capture's species untouched.
					if (!(v is Specie specie))
						return;
					
					// A species without an Id, or carrying the marker Id, is free text: only its
					// name is kept as AlternateSpeciesValue, so exactly one of the two fields is
					// ever set.
					if (specie.Id == null || specie.Id == "AlternateSpeciesValue")
					{
						CaptureHelper.Capture.CaughtSpecies = null;
						CaptureHelper.Capture.AlternateSpeciesValue = specie.Name;
					}
					else
					{
						CaptureHelper.Capture.CaughtSpecies = specie;
						CaptureHelper.Capture.AlternateSpeciesValue = null;
					}
				}
			};

			yield return _sLength = new SectionItem
			{
				Type = SectionItemType.DecimalField,
				IsEdit = true,
				KeyboardType = KeyboardType.Decimal,
				Placeholder = T_Length,
				Title = T_Length_Abbr,
				DefaultValue = CurrentItem.Length.ParseAsString(),
				OnValueChanged = v => { DecimalPadValueChanged(_sLength, v); },
				OnSave = v => CaptureHelper.Capture.Length = GetDoubleValue(v)
			};

			yield return _sWeight = new SectionItem
			{
				Type = SectionItemType.DecimalField,
				IsEdit = true,
				KeyboardType = KeyboardType.Decimal,
				Placeholder = T_Weight,
				Title = T_Weight_Abbr,
				DefaultValue = CurrentItem.Weight.ParseAsString(),
				OnValueChanged = v => { DecimalPadValueChanged(_sWeight, v); },
				OnSave = v => CaptureHelper.Capture.Weight = GetDoubleValue(v)
			};

			yield return _sDepth = new SectionItem
			{
				Type = SectionItemType.DecimalField,
				IsEdit = true,
				KeyboardType = KeyboardType.Decimal,
				Placeholder = T_Depth,
				Title = T_Depth_Abbr,
				DefaultValue = CurrentItem.Depth.ParseAsString(),
				OnValueChanged = v => { DecimalPadValueChanged(_sDepth, v); },
				OnSave = v => CaptureHelper.Capture.Depth = GetDoubleValue(v)
			};

			yield return new SectionItem
			{
				Type = SectionItemType.Text,
				IsEdit = true,
				Placeholder = T_Bait,
				DefaultValue = CurrentItem.Bait,
				OnValueChanged = v =>
				{
					C_Save.CanExecute(v);
				},
				OnSave = (v) => CaptureHelper.Capture.Bait = v as string
			};

			yield return new SectionItem
			{
				Type = SectionItemType.Text,
				IsEdit = true,
				Placeholder = T_Note,
				DefaultValue = CurrentItem.Notition,
				OnValueChanged = v =>
				{
					C_Save.CanExecute(v);
				},
				OnSave = (v) => CaptureHelper.Capture.Notition = v as string
			};

			yield return _sBestCatch = new SectionItem
			{
				Type = SectionItemType.Switch,
				Title = T_BestCatch,
				DefaultValue = CurrentUser?.BestFishCatch?.Id == CurrentItem.Id,
				OnValueChanged = v =>
				{
					C_Save.CanExecute(v);
				},
				OnSave = v =>
				{
					// The value is cast directly, so the switch must hold a bool; the capture flag
					// and the helper flag are both set.
					CaptureHelper.Capture.Special = (bool)v;
					CaptureHelper.IsBestCapture = (bool)v;
				}
			};


			var items = Zaldenia.Core.Common.Utils.ConvertEnumToListItems(typeof(ShareWith));
			yield return _sShare = new SectionItem
			{
				Type = SectionItemType.Image,
				CustomType = CustomSectionItemType.Share,
				OnTapped = new Command(_ => { Navigate<ShareListViewModel>(_sShare); }),
				Title = T_Share,
				DefaultValue = items.FirstOrDefault(q => Convert.ToInt32(q.ListValue) == (int)CurrentItem.Share) ?? items.FirstOrDefault(),
				OnValueChanged = v =>
				{
					C_Save.CanExecute(v);
				},
				OnSave = v =>
				{
					// A value that is not a BaseListItem converts null to 0, so Share falls back
					// to the enum member numbered 0.
					CaptureHelper.Capture.Share = (ShareWith) Convert.ToInt32((v as BaseListItem)?.ListValue);
				}
            };
		}

        /// <summary>
        /// Parses with en-US rules, allowing exponents and thousands separators: "1,234.5" gives
        /// 1234.5, while empty or unparsable text gives 0; any exception is reported to App Center
        /// with the input text, and 0 is still returned.
        /// </summary>
        double GetDoubleValue(object value)
		{
			try
			{
				const NumberStyles style = NumberStyles.Float | NumberStyles.AllowThousands;
				var provider = new CultureInfo("en-US");
                if (double.TryParse(value?.ToString(), style, provider, out var amount))
                    return amount;
            }
            catch (Exception ex)
			{
                var properties = new Dictionary<string, string>();
                properties.Add("Object", value?.ToString());
				Microsoft.AppCenter.Crashes.Crashes.TrackError(ex, properties);
			}

            return 0; 
		}

        void DecimalPadValueChanged(SectionItem sectionItem, object obj)
		{
			// Without this step, en-US parsing with thousands allowed would read "12,5" as 125;
			// turning it into "12.5" makes it 12.5.
			if (obj is string decimalInput && decimalInput.Contains(","))
			{
				obj = decimalInput.Replace(",", ".");

				sectionItem.Value = obj;
			}

			// CanDoSave always returns true, so this call, like the other CanExecute calls in the
			// change handlers, has no effect on the result.
			C_Save.CanExecute(obj);
		}

		public ZaldeniaCommand C_GoBack { get; private set; }
		public ZaldeniaCommand C_Save { get; private set; }
		public ZaldeniaCommand C_Delete { get; private set; }
		protected ZaldeniaCommand C_DoDelete { get; private set; }

		protected override void CreateCommands()
		{
			base.CreateCommands();
			C_Save = new Command(DoSave, CanDoSave) { Text = T_Save };
			C_GoBack = new Command(CheckGoBack) { Text = T_Cancel };
			C_Delete = new Command(CheckDelete);
			C_DoDelete = new Command(DoDelete) { Text = T_Delete };
		}

		bool CanDoSave(object arg)
		{
			return true;
		}

		async void DoSave(object obj)
		{
			IsLoading = true;

			try
			{
				// Every item in the first section writes its current value onto the capture before
				// the update is sent.
				foreach (var i in Sections.First().Items)
                    i.OnSave?.Invoke(i.Value);

                var response = await CaptureController.Instance.Update(CaptureHelper);
                // Three outcomes are possible: success with no message returns at once; success
                // with a message shows it and returns on OK; failure shows the message and stays
                // on the screen.
                if (response.Success && response.Message == null)
				{
					// The updated-captures flag is raised only when a new image was chosen.
					if (CaptureHelper.Image != null)
						SetUpdatedCaptures();

					IsLoading = false;
					IsChangeDialogShowing = true;

					GoBack();
				}
				else
				{
					if (response.Success)
					{
						if (CaptureHelper.Image != null)
							SetUpdatedCaptures();

						IsLoading = false;
						ShowDialog(response.Message, new Command(p => { GoBack(); }) { Text = T_Ok });
					}
					else
					{
						IsLoading = false;
						ShowDialog(response.Message, new DialogCancelCommand { Text = T_Close });
					}
				}
			}
			finally
			{
				// Clears the busy state if an exception left it set.
				if (IsLoading)
					IsLoading = false;
			}
		}

		void ShowDialog(string message, ZaldeniaCommand command)
		{
			RaiseDialog(string.Empty, message, command);
		}

		void SetUpdatedCaptures()
		{
			// Raises the account's flag and saves it right away so the change is kept.
			Account.UpdatedCaptures = true;
			Account.Save();
		}

		public bool HasChanges =>
			Sections?.First().Items.Any(i => i.HasChanges) == true;

		void CheckGoBack(object obj)
		{
			if (HasChanges)
			{
				IsChangeDialogShowing = true;
				// Both answers clear IsChangeDialogShowing; only Yes leaves the screen, dropping
				// the edits.
				RaiseDialog(string.Empty, T_GoBackQuestion, new Command(q =>
				{
					GoBack();
					IsChangeDialogShowing = false;
				}) { Text = T_Yes }, new DialogCancelCommand(p =>
				{
					IsChangeDialogShowing = false;
				}) { Text = T_No });
			}
			else
			{
				GoBack();
			}
		}

		void CheckDelete(object obj)
		{
			RaiseDialog(string.Empty, T_DeleteQuestion, C_Cancel, C_DoDelete);
		}
		async void DoDelete(object obj)
		{
			// Goes back to MainViewModel rather than the previous screen once the capture is
			// deleted.
			await CaptureApiParser.Instance.Delete(CurrentItem);
			SetUpdatedCaptures();
			GoBack<MainViewModel>();
		}

		public string T_GoBackQuestion { get; private set; }
		public string T_DeleteQuestion { get; private set; }

		public string T_Delete { get; private set; }
		public string T_Save { get; private set; }
		public string T_Specie { get; private set; }

		public string T_BestCatch { get; set; }
		public string T_Share { get; set; }
        public string T_ChangeDate { get; private set; }
        public string T_ChangeTime { get; private set; }

		/// <summary>
		/// Each property below is bound to the text key named in its Translate attribute.
		/// </summary>
		[Translate("Common_Capture_Length")] public string T_Length { get; private set; }
		[Translate("Common_Capture_Weight")] public string T_Weight { get; private set; }
		[Translate("Common_Capture_Depth")] public string T_Depth { get; private set; }
		[Translate("Common_Capture_Bait")] public string T_Bait { get; private set; }
		[Translate("Common_Capture_Location")] public string T_Location { get; private set; }
		[Translate("Common_Capture_Location_Set")] public string T_Location_Set { get; private set; }
		[Translate("Common_Capture_Note")] public string T_Note { get; private set; }

		[Translate("Common_Length_Abbr")] public string T_Length_Abbr { get; private set; }
		[Translate("Common_Weight_Abbr")] public string T_Weight_Abbr { get; private set; }
		[Translate("Common_Depth_Abbr")] public string T_Depth_Abbr { get; private set; }
	}
}
