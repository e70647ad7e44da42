/*
 * Base fragment that shows a centred spinner until its data arrives. CreateUI returns a full-size
 * RelativeLayout holding a 30dp loader and, above it, a vertical content layout that starts Gone.
 * Subclasses fill that layout in CustomizeView and may add views over it in AddOverlay. DataLoaded
 * hides the loader, shows the content and, when the host is MainActivity, copies the view model
 * title to its top bar.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Helpers;
using Zaldenia.Android.Base.UI.Progress;
using Zaldenia.Android.UI;
using Anim = Zaldenia.Android.Base.Animation.Views;
using Zaldenia.Core.ViewModels;

using CyveTo.Core;
using CyveTo.Droid.Screens.Common;

namespace CyveTo.Droid.Base
{
	public abstract class AppFragment<T> : BaseFragment<T>, IAppFragment where T : ViewModel, new()
	{
		protected Android.Content.Context Context;

		protected RelativeLayout Overlay;
		protected LinearLayout View;
		protected CircleProgressView Loader;

		public abstract void CustomizeView ();

		public virtual void AddOverlay ()
		{
		}

		protected override View CreateUI (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			Context = inflater.Context;

			Overlay = ViewBuilder.CreateView<RelativeLayout> (Context, ViewBuilder.Match, ViewBuilder.Match);

			View = ViewBuilder.CreateView<LinearLayout> (Context, ViewBuilder.Match, ViewBuilder.Match);
			View.Orientation = Orientation.Vertical;
			View.Visibility = ViewStates.Gone;

			Loader = ViewBuilder.CreateView<CircleProgressView> (Context, 30.DpToPx (), 30.DpToPx ());
			Loader.SetThickness (2);
			Loader.SetColor (Colors.Blue);
			Overlay.AddView (Loader);
			Loader.CenterInParent ();

			CustomizeView ();

			// Added after the loader so it draws above it; CustomizeView has already filled it by
			// now.
			Overlay.AddView (View);

			AddOverlay ();

			return Overlay;
		}

		protected override void DataLoaded ()
		{
			if (Activity is MainActivity mainActivity) {
				mainActivity.TopBar.Title = ViewModel.Title;
			}

			Loader.Visibility = ViewStates.Gone;
			View.Visibility = ViewStates.Visible;
		}

		#region IAppFragment

		public ViewModel GetAppViewModel ()
		{
			return ViewModel;
		}

		public void SetTitle (MainActivity activity)
		{
			// Skips the assignment when the title is unchanged; with no view model, a null top-bar
			// title also counts as equal.
			if (string.Equals (activity.TopBar.Title, ViewModel?.Title)) {
				return;
			}

			activity.TopBar.Title = ViewModel?.Title;
		}

		#endregion
	}
}
