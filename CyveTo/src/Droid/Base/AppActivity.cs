/*
 * Base activity for screens that show a top bar above a content area. CreateUI builds a white
 * vertical root, adds the top bar, then adds View; subclasses fill View after calling the base
 * method. View stays invisible until DataLoaded sets the title, wires the back arrow and reveals
 * it.
 */
using System;

using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Widget;

using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Helpers;
using Zaldenia.Android.UI;
using Anim = Zaldenia.Android.Base.Animation.Views;
using Zaldenia.Core.ViewModels;

using CyveTo.Core;
using CyveTo.Droid.UI.Elements;

namespace CyveTo.Droid.Base
{
	public abstract class AppActivity<T> : BaseActivity<T> where T : ViewModel
	{
		private LinearLayout _view;

		protected AppTopBar TopBar;
		protected LinearLayout View;

		protected override void CreateUI (Bundle savedInstanceState = null)
		{
			_view = ViewBuilder.CreateView<LinearLayout> (this, ViewBuilder.Match, ViewBuilder.Match);
			_view.Orientation = Orientation.Vertical;
			_view.SetBackgroundColor (Color.White);

			TopBar = ViewBuilder.CreateView<AppTopBar> (this, ViewBuilder.Match, ViewBuilder.Wrap);
			_view.AddView (TopBar);

			// Zero height plus the weight of 1 set below makes the content take whatever height
			// the top bar leaves.
			View = ViewBuilder.CreateView<LinearLayout> (this, ViewBuilder.Match, 0);
			View.Id = Android.Views.View.GenerateViewId ();
			View.Orientation = Orientation.Vertical;
			// Invisible rather than Gone, so the area keeps its size while data loads.
			View.Visibility = ViewStates.Invisible;
			_view.AddView (View);
			View.SetWeight (1);

#pragma warning disable CS0618 // Type or member is obsolete
			Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
			SetStatusBarColor (Colors.Blue5);
#pragma warning restore CS0618 // Type or member is obsolete

			SetContentView (_view);
		}

		/// <summary>
		/// Shows the content with the view model's title; the top bar's back arrow acts as the back
		/// key.
		/// </summary>
		protected override void DataLoaded ()
		{
			TopBar.Title = ViewModel.Title;
			TopBar.SetBackNavigation (OnBackPressed);
			View.Visibility = ViewStates.Visible;
		}
	}
}
