/*
 * Shows one capture's detail screen and lets the user add reactions to it. CreateUI builds the
 * scrolling header, photo, rating, title, info rows and reaction list, with a reaction input
 * pinned below them. DataLoaded then fills those views from the view model and subscribes to its
 * events, so it must run after CreateUI. DataReloaded refreshes the parts that can change.
 * View-model events are marshalled to the UI thread before any view is touched, and the nested
 * Info class draws each label/value row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Util.Logging;
using Zaldenia.Android.Base.UI.ScrollView;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Lists.Adapters;
using Zaldenia.Android.Lists.FullRecyclerView.Layout;
using Zaldenia.Android.UI;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Commands;
using CyveTo.Core.BL;
using CyveTo.Core.BL.Listeners;
using CyveTo.Core.ViewModels.Captures;
using CyveTo.Droid.Base;
using CyveTo.Droid.UI.Elements;
using CyveTo.Droid.UI.ViewHolder.ListItems;
using CyveTo.Droid.UI.Views;
using Extensions = CyveTo.Core.BL.Extensions;

namespace CyveTo.Droid.Screens.Captures
{
	/// <summary>
	/// Listing these configuration changes makes the activity handle rotation, keyboard and
	/// screen-size changes itself instead of being recreated.
	/// </summary>
	[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
	[ViewType(typeof(DetailViewModel))]
	public class DetailActivity : AppActivity<DetailViewModel>
	{
		#region controls

		private BaseNestedScrollView _scroll;
		private AppAvatarHeader _avatar;
		private AppImageView _imageView;
		private AppRating _rating;
		private TextView _title;
		private LinearLayout _info;
		private AppRecyclerView _reactions;
		/// <summary>
		/// Stays null until DataLoaded creates it, which is why the event handlers reach it through
		/// the null-conditional operator.
		/// </summary>
		private GenericRecyclerViewAdapter<Reaction, ReactionViewHolder> _adapter;
		private AppEditText _edit;

		#endregion

		#region ui creations

		protected override void CreateUI(Bundle savedInstanceState = null)
		{
			base.CreateUI(savedInstanceState);

			_scroll = ViewBuilder.CreateView<BaseNestedScrollView>(this, ViewBuilder.Match);
			View.AddView(_scroll);
			// Weight 1 gives the scroll all the height left over by the divider and input field,
			// so the input stays at the bottom.
			_scroll.SetWeight(1f);

			_avatar = ViewBuilder.CreateView<AppAvatarHeader>(this, ViewBuilder.Match, ViewBuilder.Wrap, true, ViewModel.C_UserTapped);
			_scroll.AddView(_avatar);

			_imageView = ViewBuilder.CreateView<AppImageView>(this, ViewBuilder.Match, 250.DpToPx(), ViewModel.C_ImageTapped);
			_scroll.AddView(_imageView);

			var main = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Wrap);
			main.Orientation = Orientation.Vertical;
			main.SetPadding(16.DpToPx(), 0);

			_rating = ViewBuilder.CreateView<AppRating>(this, ViewBuilder.Match, ViewBuilder.Wrap);
			main.AddView(_rating);

			main.AddView(new AppDivider(this, Colors.Blue10));

			_title = ViewBuilder.CreateView<TextView>(this, ViewBuilder.Match, 40.DpToPx());
			_title.Gravity = GravityFlags.CenterVertical;
			_title.SetFont(Fonts.SemiBold);
			_title.SetSize(16);
			_title.SetTextColor(Colors.Blue);
			main.AddView(_title);

			_info = ViewBuilder.CreateView<LinearLayout>(this, ViewBuilder.Match, ViewBuilder.Wrap);
			_info.Orientation = Orientation.Vertical;
			_info.SetMarginBottom(24.DpToPx());
			main.AddView(_info);

			main.AddView(new AppDivider(this, Colors.Blue10));

			_reactions = ViewBuilder.CreateView<AppRecyclerView>(this, ViewBuilder.Match, ViewBuilder.Wrap);
			_reactions.SetMarginBottom(24.DpToPx());
			main.AddView(_reactions);

			_scroll.AddView(main);

			View.AddView(new AppDivider(this, Colors.Blue10));

			_edit = ViewBuilder.CreateView<AppEditText>(this, ViewBuilder.Match, ViewBuilder.Wrap, AppEditText.EditType.Send);
			_edit.SetIcon(Drawables.IconSend, Colors.Green);
			_edit.EditView.InputType = InputTypes.TextFlagCapSentences;
			_edit.SetMargins(16.DpToPx(), 8.DpToPx());
			// Removing the handler before adding it keeps exactly one subscription if CreateUI
			// runs again.
			_edit.OnTextChanged -= OnTextChanged;
			_edit.OnTextChanged += OnTextChanged;
			View.AddView(_edit);
		}

		#endregion

		/// <summary>
		/// Fills the header, rating, photo, info rows and reactions, wires the commands and listens
		/// for the view model's changes and fetched images.
		/// </summary>
		protected override void DataLoaded()
		{
			base.DataLoaded();

			// Each event is detached before it is attached, so repeated DataLoaded calls never
			// stack handlers.
			ViewModel.PropertyChanged -= OnPropertyChanged;
			ViewModel.PropertyChanged += OnPropertyChanged;
			ViewModel.CaptureImageFetched -= OnCaptureImageFetched;
			ViewModel.CaptureImageFetched += OnCaptureImageFetched;
			ViewModel.UserThumbnailFetched -= OnUserThumbnailFetched;
			ViewModel.UserThumbnailFetched += OnUserThumbnailFetched;
			ViewModel.ReactionUserThumbnailFetched -= OnReactionUserThumbnailFetched;
			ViewModel.ReactionUserThumbnailFetched += OnReactionUserThumbnailFetched;

			var owner = ViewModel.CurrentItem?.Owner;
			_avatar.Title = owner?.FullName;
			_avatar.Subtitle = ViewModel.CurrentItem?.DisplayCaughtOnHome;
			_avatar.Param = owner;
			// The thumbnail path is used only when ThumbnailLoaded is true; otherwise the header
			// starts empty and OnUserThumbnailFetched fills it later.
			_avatar.SetImage(owner?.ThumbnailLoaded == true ? owner.ThumbnailPath.ToFullPath() : null);
			_avatar.SetCommand(ViewModel.C_ToggleFollow, ViewModel.C_Edit);

			_rating.SetRating(ViewModel.Rating);
			_rating.SetCommand(ViewModel.C_AddRating);
			_title.Text = ViewModel.CurrentItem?.SpecieHelper?.Name;

			SetInfo();
			SetImage();

			// A null Reactions list becomes an empty list, so the adapter always gets a
			// collection.
			_adapter = new GenericRecyclerViewAdapter<Reaction, ReactionViewHolder>(ViewModel.Reactions ?? new List<Reaction>(), x => new ReactionViewHolder(x, ViewModel.C_CommenterTapped));
			_reactions.SetAdapter(_adapter);

			_edit.Hint = ViewModel.T_AddReaction;
			_edit.SetAction(AddReaction);
		}

		public override void OnBackPressed()
		{
			// When the flag is set, back runs C_GoBackToMain instead of closing the activity; if
			// that command is null, the press does nothing.
			if (ViewModel.ShouldHideBackButton)
			{
				ViewModel.C_GoBackToMain?.Execute();
			}
			else
			{
				base.OnBackPressed();
			}
		}

		private void OnTextChanged(object sender, string e)
		{
			// Every edit to the input is forwarded, so the view model always has the current
			// reaction text.
			ViewModel.C_ReactionChanged?.Execute(e);
		}

		protected override void DataReloaded()
		{
			base.DataReloaded();

			// Only the subtitle, title and photo are refreshed here; the owner name, rating and
			// reactions keep the values DataLoaded set.
			_avatar.Subtitle = ViewModel.CurrentItem?.DisplayCaughtOnHome;
			_title.Text = ViewModel.CurrentItem?.SpecieHelper?.Name;
			SetImage();

			// Rows are rebuilt only if DataLoaded already built them, and clearing them first
			// prevents duplicate rows.
			if (_info.ChildCount > 0)
			{
				_info.RemoveAllViews();
				SetInfo();
			}
		}

		private void SetInfo()
		{
			// The labels are the keys, so the collection initializer throws if two labels are
			// equal or one is null.
			var items = new Dictionary<string, string>
			{
				{ViewModel.T_Length, ViewModel.CurrentItem?.DisplayLength},
				{ViewModel.T_Weight, ViewModel.CurrentItem?.DisplayWeight},
				{ViewModel.T_Depth, ViewModel.CurrentItem?.DisplayDepth},
				{ViewModel.T_Bait, ViewModel.CurrentItem?.Bait},
				{ViewModel.T_Location, ViewModel.C_OpenLocation?.Text},
				{ViewModel.T_Note, ViewModel.CurrentItem?.Notition}
			};

			foreach (var item in items)
			{
				var view = new Info(this);
				// The location row is found by comparing label text. It alone gets the arrow and
				// the C_OpenLocation command.
				if (item.Key == ViewModel.T_Location)
				{
					view.ShowArrow(ViewModel.C_OpenLocation);
				}

				view.SetInfo(item.Key, item.Value);
				_info.AddView(view);
			}
		}

		private void SetImage()
		{
			// This step only shows the loader; it is hidden by the CaptureImageIsLoading change in
			// OnPropertyChanged.
			if (ViewModel.CaptureImageIsLoading)
			{
				_imageView.LoaderVisibility = ViewStates.Visible;
			}

			// A null CurrentItem or null HasPictures counts as false, which shows the no-image
			// placeholder.
			if (ViewModel.CurrentItem?.HasPictures ?? false)
			{
				Glide.With(this).Load(ViewModel.CurrentItem.ImagePath.ToFullPath()).Into(_imageView.Image);
			}
			else
			{
				_imageView.NoImageVisibility = ViewStates.Visible;
			}
		}

		private void OnUserThumbnailFetched(object sender, Capture e)
		{
			RunOnUiThread(() => { _avatar.SetImage(e.Owner.ThumbnailPath.ToFullPath()); });
		}

		private void OnCaptureImageFetched(object sender, Capture e)
		{
			RunOnUiThread(() =>
			{
				// A fetch that completes after the activity starts finishing is dropped, so no
				// load is started for a closing screen.
				if (IsFinishing) return;

				Glide.With(this).Load(e.ImagePath.ToFullPath()).Into(_imageView.Image);
			});
		}

		private void OnReactionUserThumbnailFetched(object sender, Reaction e)
		{
			// IndexOf finds the reaction's position in the current list, and only that row is
			// rebound.
			RunOnUiThread(() => { _adapter?.NotifyItemChanged(ViewModel.Reactions.IndexOf(e)); });
		}


		private void AddReaction()
		{
			// The command runs before the field is cleared, so the last text forwarded through
			// C_ReactionChanged is still the typed reaction.
			ViewModel.C_AddReaction?.Execute();
			_edit.Text = "";
			HideKeyboard();
		}

		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			RunOnUiThread(() =>
			{
				// The property names are matched as literal strings, so renaming a view-model
				// property stops its update without any error.
				switch (e.PropertyName)
				{
					case "Reactions":
						// The adapter gets the view model's current list, and the whole list is
						// redrawn.
						_adapter?.SetListItems(ViewModel.Reactions);
						_adapter?.NotifyDataSetChanged();
						break;
					case "Rating":
						_rating.SetRating(ViewModel.Rating);
						break;
					case "CaptureImageIsLoading":
						_imageView.LoaderVisibility = ViewModel.CaptureImageIsLoading ? ViewStates.Visible : ViewStates.Gone;
						break;
					case "FollowHelperText":
						_avatar.SetCommandText(ViewModel.FollowHelperText);
						break;
				}
			});
		}

		#region nested classes

		/// <summary>
		/// A label/value row. The label takes one third and the value two thirds of the width left
		/// beside the 8dp arrow, because both views start at width 0 with weights 1 and 2.
		/// </summary>
		private class Info : LinearLayout, ViewTreeObserver.IOnGlobalLayoutListener
		{
			private Context _context;

			private ZaldeniaCommand _command;

			private LinearLayout _holder;
			private TextView _title;
			private TextView _value;
			private ImageView _arrow;

			public Info(Context context) : base(context) => Init(context);

			private void Init(Context context)
			{
				_context = context;

				LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);
				Orientation = Orientation.Vertical;

				_holder = ViewBuilder.CreateView<LinearLayout>(_context, ViewBuilder.Match, ViewBuilder.Wrap);
				// 24dp is the height of a single-line row, and OnGlobalLayout uses the same
				// figure.
				_holder.SetMinimumHeight(24.DpToPx());
				_holder.Orientation = Orientation.Horizontal;
				_holder.Click -= OnClick;
				_holder.Click += OnClick;

				_title = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);
				_title.SetSize(14);
				_title.SetFont(Fonts.Regular);
				_title.SetTextColor(Colors.Blue);

				_value = ViewBuilder.CreateView<TextView>(_context, 0, ViewBuilder.Wrap);
				_value.SetSize(14);
				_value.SetFont(Fonts.Regular);
				_value.SetTextColor(Colors.Blue);

				_arrow = ViewBuilder.CreateView<ImageView>(_context, 8.DpToPx(), 8.DpToPx());
				_arrow.SetImageDrawable(Drawables.IconArrowRight);
				_arrow.SetColorFilter(Colors.Blue);
				// Invisible rather than Gone keeps the arrow's 8dp, so values line up across rows
				// with and without an arrow.
				_arrow.Visibility = ViewStates.Invisible;

				_holder.AddView(_title);
				_title.SetWeight(1f);
				_holder.AddView(_value);
				_value.SetWeight(2f);
				_holder.AddView(_arrow);
				AddView(_holder);

				ViewTreeObserver.AddOnGlobalLayoutListener(this);
			}

			public void SetInfo(string title, string value)
			{
				_title.Text = title;
				_value.Text = value;
			}

			public void ShowArrow(ZaldeniaCommand command)
			{
				_command = command;
				// A null command keeps the arrow hidden, and OnClick then does nothing.
				_arrow.Visibility = _command != null ? ViewStates.Visible : ViewStates.Invisible;
			}

			private void OnClick(object sender, EventArgs e)
			{
				_command?.Execute();
			}

			public void OnGlobalLayout()
			{
				// The listener removes itself first, so the adjustment runs once, after the first
				// layout pass.
				ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

				// A row taller than 24dp holds a wrapped value, so top padding centres the label
				// in the first 24dp instead. For example, at 3x density 24dp is 72px, and a 54px
				// label gives (72 - 54) / 2 = 9px of padding.
				if (_holder.MeasuredHeight > 24.DpToPx())
				{
					_holder.SetPaddingTop((24.DpToPx() - _title.MeasuredHeight) / 2);
				}
				else
				{
					_holder.SetGravity(GravityFlags.CenterVertical);
				}
			}
		}

		#endregion
	}
}
