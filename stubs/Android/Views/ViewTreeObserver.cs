// Stand-in for Android.Views.ViewTreeObserver (Mono.Android): keeps the global-layout listeners; a layout pass follows each added one.
using System.Collections.Generic;

namespace Android.Views
{
    public class ViewTreeObserver : Java.Lang.Object
    {
        readonly List<IOnGlobalLayoutListener> globalLayoutListeners = new List<IOnGlobalLayoutListener>();

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            globalLayoutListeners.Add(listener);
            Runtime.Host.Post(DispatchOnGlobalLayout);
        }

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener)
        {
            globalLayoutListeners.Remove(listener);
        }

        /// <summary>Tells the listeners that a layout pass ended (listeners may remove themselves).</summary>
        public void DispatchOnGlobalLayout()
        {
            foreach (var listener in globalLayoutListeners.ToArray())
            {
                listener.OnGlobalLayout();
            }
        }

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }
    }
}
