/*
 * RecyclerView scroll listener that republishes every scroll state change as the OnChanged event,
 * carrying the raw state value that the ScrollState constants name.
 */
using System;

using Android.OS;
using Android.Support.V7.Widget;

namespace CyveTo.Droid.Base
{
	public class GlideScrollChangeListener : RecyclerView.OnScrollListener
	{
		/// <summary>
		/// RecyclerView's scroll states: at rest (Idle), dragged (Dragging), flinging to a stop
		/// (Settling).
		/// </summary>
		public static class ScrollState
		{
			public const int Idle = 0;
			public const int Dragging = 1;
			public const int Settling = 2;
		}

		public class OnScrollChangedEventArgs : EventArgs
		{
			public int State { get; set; }
		}

		/// <summary>
		/// Starts with an empty handler, so raising it needs no null check.
		/// </summary>
		public event EventHandler<OnScrollChangedEventArgs> OnChanged = delegate { };

		public override void OnScrollStateChanged (RecyclerView recyclerView, int newState)
		{
			var e = new OnScrollChangedEventArgs
			{
				State = newState
			};

			OnChanged (null, e);

			base.OnScrollStateChanged (recyclerView, newState);
		}
	}
}
