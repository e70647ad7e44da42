/*
 * Keeps content and up to two menus stacked in one FrameLayout and switches their visibilities so
 * that the shown calls open at most one menu. SetContent installs the views and closes everything.
 * ToggleRightMenu, CloseAll and SetLeftEnabled change state only through Show, which derives
 * LeftMenuOut and RightMenuOut, sets each view's visibility and raises OnPositionChanged.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Zaldenia.Android.Base.UI.SlideMenu
{
    /// <summary>
    /// Content with a menu on each side that slides out over it and covers it. With Enabled false
    /// the menus open only from code.
    /// </summary>
    public class SlideMenuView : FrameLayout
    {
        private ViewGroup _content;
        private ViewGroup _leftMenu;
        private ViewGroup _rightMenu;

        public bool LeftMenuOut { get; private set; }
        public bool RightMenuOut { get; private set; }

        /// <summary>
        /// How far a menu is out: 0 closed, 1 the left menu open, -1 the right menu open.
        /// </summary>
        public event EventHandler<float> OnPositionChanged;

        public SlideMenuView(Context context) : base(context)
        {
        }

        public void SetContent(ViewGroup content, ViewGroup leftMenu, ViewGroup rightMenu)
        {
            RemoveAllViews();

            _content = content;
            _leftMenu = leftMenu;
            _rightMenu = rightMenu;

            // Order matters: FrameLayout draws later children on top, so the menus lie over the
            // content; a null menu is skipped.
            foreach (var view in new View[] { _content, _leftMenu, _rightMenu })
            {
                if (view != null)
                {
                    AddView(view);
                }
            }

            // Resets both flags after a swap and raises OnPositionChanged with 0.
            CloseAll();
        }

        public void SetLeftEnabled(bool enabled)
        {
            // Disabling while the left menu is out closes it; any other call changes nothing.
            if (!enabled && LeftMenuOut)
            {
                CloseAll();
            }
        }

        public void ToggleRightMenu()
        {
            if (RightMenuOut)
            {
                CloseAll();
            }
            else
            {
                Show(false, true);
            }
        }

        public void CloseAll()
        {
            Show(false, false);
        }

        private void Show(bool left, bool right)
        {
            // A requested menu counts as out only when it exists, so opening a missing menu ends
            // closed and reports 0.
            LeftMenuOut = left && _leftMenu != null;
            RightMenuOut = right && _rightMenu != null;

            if (_leftMenu != null)
            {
                _leftMenu.Visibility = LeftMenuOut ? ViewStates.Visible : ViewStates.Gone;
            }

            if (_rightMenu != null)
            {
                _rightMenu.Visibility = RightMenuOut ? ViewStates.Visible : ViewStates.Gone;
            }

            if (_content != null)
            {
                // Invisible, not Gone, so the content keeps its place in the layout under the open
                // menu.
                _content.Visibility = LeftMenuOut || RightMenuOut ? ViewStates.Invisible : ViewStates.Visible;
            }

            OnPositionChanged?.Invoke(this, LeftMenuOut ? 1f : RightMenuOut ? -1f : 0f);
        }
    }
}
