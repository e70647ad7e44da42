/*
 * A white layout filling its parent, with one ImageView that shows a picture loaded by Glide. The
 * user pans it with one finger and pinch-zooms it with two, and both gestures edit the ImageView's
 * matrix. SetImage resets the matrices and has to run before touches have any effect. OnTouch is a
 * small state machine: Down saves the matrix and start point and enters drag mode, a second
 * pointer saves the spacing and midpoint and enters zoom mode, and each Move rebuilds the matrix
 * from the saved one plus the gesture so far. Panning keeps at least 80 px of the picture in view,
 * and a pinch holds the X scale between 0.5 and 3. OnResourceReady, the Glide request-listener
 * callback, fits a loaded drawable to the view width and centres it vertically.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using Com.Bumptech.Glide.Load;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;

namespace CyveTo.Droid.UI.Views
{
    public class ZoomView : LinearLayout, View.IOnTouchListener, IRequestListener
    {
        Context _context;
        ImageView _image;
        Matrix _matrix;
        /// <summary>
        /// _matrix is the live transform given to the ImageView; _savedMatrix is the snapshot from
        /// gesture start that every Move restarts from, so moves do not add up per event.
        /// </summary>
        Matrix _savedMatrix;

        private enum Mode
        {
            None,
            Drag,
            Zoom
        }

        Mode _mode = Mode.None;
        PointF _start = new PointF();
        PointF _mid = new PointF();
        /// <summary>
        /// Finger spacing when the second pointer went down; the pinch scale is the current spacing
        /// divided by this.
        /// </summary>
        float _distance = 1f;
        /// <summary>
        /// The part of the picture, in pixels, that panning must leave inside the view on each
        /// axis.
        /// </summary>
        int _border = 80;
        /// <summary>
        /// Limits on the matrix scale factor during a pinch.
        /// </summary>
        float MAX_ZOOM = 3f;
        float MIN_ZOOM = 0.5f;

        public ZoomView(Context context) : base(context)
        {
            Init(context);
        }

        void Init(Context context)
        {
            _context = context;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            SetBackgroundColor(Android.Graphics.Color.White);

            _image = new ImageView(_context);
            _image.LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            // The Matrix scale type makes the ImageView draw through ImageMatrix, so the
            // transforms below take effect.
            _image.SetScaleType(ImageView.ScaleType.Matrix);
            // Touches are taken on the ImageView, not on this layout.
            _image.SetOnTouchListener(this);
            
            AddView(_image);
        }

        public void SetImage(byte[] bytes)
        {
            // New matrices drop any pan or zoom left from the previous picture.
            _matrix = new Matrix();
            _savedMatrix = new Matrix();
            _image.ImageMatrix = _matrix;

            Glide.With(_context).Load(bytes).Apply(new RequestOptions().FitCenter()).Into(_image);
        }

        public void SetImage(string url)
        {
            _matrix = new Matrix();
            _savedMatrix = new Matrix();
            _image.ImageMatrix = _matrix;

            Glide.With(_context).Load(url).Apply(new RequestOptions().FitCenter()).Into(_image);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Touches before the first SetImage, or while no picture is shown, are consumed but
            // ignored, since there is no matrix or picture to move yet.
            if (_matrix == null || _savedMatrix == null || _image.Drawable == null)
            {
                return true;
            }

            switch (e.Action)
            {
                case MotionEventActions.Down:
                    // The matrix is saved so this drag is measured from where the picture is now.
                    _savedMatrix.Set(_matrix);
                    _start.Set(e.GetX(), e.GetY());
                    _mode = Mode.Drag;
                    break;
                // A second finger switches to zoom; the spacing and midpoint are taken once here
                // and used for the whole pinch.
                case MotionEventActions.PointerDown:
                case MotionEventActions.Pointer2Down:
                    _distance = Spacing(e);
                    _savedMatrix.Set(_matrix);
                    MidPoint(_mid, e);
                    _mode = Mode.Zoom;
                    break;
                case MotionEventActions.Up:
                case MotionEventActions.PointerUp:
                case MotionEventActions.Pointer2Up:
                    // Lifting any finger ends the gesture; a finger still down does not drag again
                    // until a new Down.
                    _mode = Mode.None;
                    break;
                case MotionEventActions.Move:
                    switch (_mode)
                    {
                        case Mode.Drag:
                            _matrix.Set(_savedMatrix);

                            // The values come from the saved matrix just copied in, so x and y are
                            // the picture's offset at gesture start.
                            float[] values = new float[9];
                            _matrix.GetValues(values);

                            float x = values[Matrix.MtransX];
                            float y = values[Matrix.MtransY];
                            
                            float scaledWidth = values[Matrix.MscaleX] * _image.Drawable.IntrinsicWidth;
                            float scaledHeight = values[Matrix.MscaleY] * _image.Drawable.IntrinsicHeight;
                            
                            float dx = e.GetX() - _start.X;
                            float dy = e.GetY() - _start.Y;
                            
                            var newX = x + dx;
                            var newY = y + dy;
                            
                            // Each clamp rewrites dx or dy so the edge stops at the border; for
                            // example, Width 1000, x 900 and dx 50 give newX 950 > 920, so dx
                            // becomes 1000 - 900 - 80 = 20 and the left edge stops at 920.
                            if (newX > Width - _border)
                            {
                                dx = Width - x - _border;
                            }

                            if (newY > Height - _border)
                            {
                                dy = Height - y - _border;
                            }

                            // The far edge may not pass 80 px from the top or left; with
                            // scaledHeight 500, y 0 and dy -450, newY is -450 < -420, so dy
                            // becomes -(500 + 0 - 80) = -420.
                            if (newY < -(scaledHeight - _border))
                            {
                                dy = -(scaledHeight + y - _border);
                            }

                            if (newX < -(scaledWidth - _border))
                            {
                                dx = -(scaledWidth + x - _border);
                            }
                            
                            _matrix.PostTranslate(dx, dy);
                            break;
                        case Mode.Zoom:
                            // Zoom applies only while exactly two pointers are down.
                            if (e.PointerCount == 2)
                            {
                                float newDist = Spacing(e);

                                // A spacing of 10 px or less leaves the matrix as it is, which
                                // avoids a near-zero scale; for example, a spacing that goes from
                                // 200 to 300 px gives a scale of 1.5 around the midpoint.
                                if (newDist > 10)
                                {
                                    _matrix.Set(_savedMatrix);

                                    float scale = newDist / _distance;
                                    _matrix.PostScale(scale, scale, _mid.X, _mid.Y);
                                }

                                float[] zoomValues = new float[9];
                                _matrix.GetValues(zoomValues);
                                float scaleX = zoomValues[Matrix.MscaleX];
                                float scaleY = zoomValues[Matrix.MscaleY];

                                // Only scaleX is checked, and both axes are rescaled so they land
                                // exactly on the limit; for example, scaleX 4 gives a post-scale
                                // of 0.75, which brings it back to 3.
                                if (scaleX <= MIN_ZOOM)
                                {
                                    _matrix.PostScale(MIN_ZOOM / scaleX, MIN_ZOOM / scaleY, _mid.X, _mid.Y);
                                }
                                else if (scaleX >= MAX_ZOOM)
                                {
                                    _matrix.PostScale(MAX_ZOOM / scaleX, MAX_ZOOM / scaleY, _mid.X, _mid.Y);
                                }
                            }

                            break;
                    }
                    break;
            }

            // Reassigning the changed matrix makes the ImageView apply it.
            _image.ImageMatrix = _matrix;
            
            // Returning true consumes every event, so the later Move and Up events of the gesture
            // keep arriving here.
            return true;
        }

        public bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3)
        {
            // Returning false lets Glide handle the failure as it would without a listener.
            return false;
        }

        public bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4)
        {
            if (p0 == null)
            {
                return false;
            }

            var drawable = p0 as Drawable;

            if (_image != null && _image.Drawable != null)
            {
                // Fits to width: scaleX is the view width over the ImageView drawable's intrinsic
                // width, so a 500 px drawable in a 1000 px view gives 2. The height scales by the
                // same factor, so a 400 px height becomes 800 and, in a 1200 px view, posY is
                // (1200 - 800) / 2 = 200. Equal widths keep scaleX at 1.
                int drawableWidth = drawable.IntrinsicWidth;
                int drawableHeight = drawable.IntrinsicHeight;
                int imageWidth = _image.Width;
                int imageHeight = _image.Height;

                float scaleX = 1;

                if (drawableWidth < imageWidth)
                {
                    scaleX = (float) _image.Width / (float) _image.Drawable.IntrinsicWidth;
                }
                else if (drawableWidth > imageWidth)
                {
                    scaleX = (float) _image.Width / (float) _image.Drawable.IntrinsicWidth;
                }

                var newWidth = drawableWidth * scaleX;
                var newHeight = drawableHeight * scaleX;
                var posY = (imageHeight - newHeight) * 0.5f;

                // Post-multiplied, so any transform already in the matrix stays under this one.
                _matrix.PostScale(scaleX, scaleX);
                _matrix.PostTranslate(0, posY);
                _image.ImageMatrix = _matrix;
            }

            // Returning false lets Glide go on to set the resource into the target itself.
            return false;
        }

        /// <summary>
        /// The straight-line distance between the first two pointers.
        /// </summary>
        private float Spacing(MotionEvent e)
        {
            float x = e.GetX(0) - e.GetX(1);
            float y = e.GetY(0) - e.GetY(1);
            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// The midpoint of the first two pointers, written into the given PointF rather than
        /// returned.
        /// </summary>
        private void MidPoint(PointF point, MotionEvent e)
        {
            float x = e.GetX(0) + e.GetX(1);
            float y = e.GetY(0) + e.GetY(1);
            point.Set(x / 2, y / 2);
        }
    }
}
