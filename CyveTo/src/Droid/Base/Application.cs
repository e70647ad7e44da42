/*
 * Application class registered with Android; it gives the base class a key, ignores navigation
 * events and adjusts launch intents. When MainActivity is launched, ClearTask, ClearTop and
 * NewTask make it start in a fresh task with the earlier back stack removed.
 */
using System;

using Android.App;
using Android.Runtime;
using Android.Graphics;
using Android.OS;

using Zaldenia.Android.Base.Base;

using Zaldenia.Core.Controllers;

using CyveTo.Core;
using CyveTo.Droid.Screens.Common;

namespace CyveTo.Droid.Base
{
	[Application]
	public class Application : BaseApplication
	{
		protected override string AppCenterKey => "<app-center-key>";

		public Application (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

		public override void OnNavigation (object sender, NavigationEventArgs e)
		{
		}

		protected override void ManipulateIntent<T> (Android.Content.Intent intent)
		{
			if (typeof (T) == typeof (MainActivity)) {
				intent.AddFlags (Android.Content.ActivityFlags.ClearTask | Android.Content.ActivityFlags.ClearTop | Android.Content.ActivityFlags.NewTask);
			}
		}
	}
}
