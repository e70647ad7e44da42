// Stand-in for Glide (Com.Bumptech.Glide): loads bytes, a file or a URL off the UI thread and puts the result into the image view.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Widget;
using Com.Bumptech.Glide.Load;
using Com.Bumptech.Glide.Load.Engine;
using Com.Bumptech.Glide.Request;
using Com.Bumptech.Glide.Request.Target;

namespace Com.Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        static readonly ConditionalWeakTable<object, RequestManager> managers = new ConditionalWeakTable<object, RequestManager>();

        /// <summary>The request manager of an activity or other context.</summary>
        public static RequestManager With(Context context) => managers.GetValue(context, c => new RequestManager(context));

        /// <summary>The request manager of a fragment, apart from its activity's.</summary>
        public static RequestManager With(Android.Support.V4.App.Fragment fragment) => managers.GetValue(fragment, f => new RequestManager(fragment.Context));
    }

    public class RequestManager : Java.Lang.Object
    {
        readonly List<RequestBuilder> pending = new List<RequestBuilder>();

        internal RequestManager(Context context)
        {
            Context = context;
        }

        internal Context Context { get; }

        public bool IsPaused { get; private set; }

        public RequestBuilder Load(string model) => new RequestBuilder(this, model);

        public RequestBuilder Load(byte[] model) => new RequestBuilder(this, model);

        /// <summary>A drawable resource of the app.</summary>
        public RequestBuilder Load(int resourceId) => new RequestBuilder(this, resourceId);

        /// <summary>Requests made while paused wait for ResumeRequests.</summary>
        public void PauseRequests()
        {
            // Only loads that have not yet begun are held back, and those already running still
            // deliver. Glide also pauses the requests in progress and restarts them on resume.
            IsPaused = true;
        }

        public void ResumeRequests()
        {
            IsPaused = false;
            var waiting = pending.ToArray();
            pending.Clear();
            foreach (var request in waiting)
            {
                request.Begin();
            }
        }

        /// <summary>Cancels the view's request, so a load still under way never reaches it, and clears its image.</summary>
        public void Clear(ImageView view)
        {
            RequestBuilder.Forget(view);
            view.SetImageDrawable(null);
        }

        internal void Track(RequestBuilder request)
        {
            if (IsPaused)
            {
                pending.Add(request);
            }
            else
            {
                request.Begin();
            }
        }
    }

    public class RequestBuilder : Java.Lang.Object
    {
        static readonly HttpClient http = new HttpClient();
        static readonly ConditionalWeakTable<ImageView, RequestBuilder> current = new ConditionalWeakTable<ImageView, RequestBuilder>();
        readonly RequestManager manager;
        readonly object model;
        ImageView view;
        ITarget target;

        internal RequestBuilder(RequestManager manager, object model)
        {
            this.manager = manager;
            this.model = model;
        }

        public RequestOptions Options { get; private set; } = new RequestOptions();

        public RequestBuilder Apply(RequestOptions options)
        {
            Options = options;
            return this;
        }

        /// <summary>The view shows the model at once as its source; the loaded drawable follows, and replaces the view's earlier request.</summary>
        public ITarget Into(ImageView view)
        {
            this.view = view;
            target = new ImageViewTarget(view);
            current.Remove(view);
            current.Add(view, this);
            view.SetImageDrawable(null);
            view.ImageSource = model;
            manager.Track(this);
            return target;
        }

        internal static void Forget(ImageView view) => current.Remove(view);

        internal void Begin()
        {
            Task.Run(Fetch).ContinueWith(t => Host.Post(() => Deliver(t)));
        }

        async Task<Bitmap> Fetch()
        {
            switch (model)
            {
                case int resourceId:
                    return BitmapFactory.DecodeResource(manager.Context?.Resources, resourceId);
                case byte[] bytes:
                    return Decode(bytes);
                case string url when url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase):
                    return Decode(await http.GetByteArrayAsync(url).ConfigureAwait(false));
                case string path:
                    return Decode(File.ReadAllBytes(path.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(path).LocalPath : path));
                default:
                    throw new GlideException("No model to load");
            }
        }

        static Bitmap Decode(byte[] bytes) => bytes.Length == 0 ? throw new GlideException("No data") : BitmapFactory.DecodeByteArray(bytes, 0, bytes.Length);

        void Deliver(Task<Bitmap> fetch)
        {
            if (!current.TryGetValue(view, out var latest) || latest != this)
            {
                return;
            }
            // A failed load leaves the view empty and reports nowhere. Glide would show any error
            // drawable and call request listeners, but this builder can take neither.
            if (fetch.IsFaulted)
            {
                return;
            }
            view.SetImageDrawable(new BitmapDrawable(manager.Context?.Resources, fetch.Result));
            view.ImageSource = model;
        }
    }
}

namespace Com.Bumptech.Glide.Request
{
    public class RequestOptions : Java.Lang.Object
    {
        /// <summary>
        /// The strategy is stored but never read, so every load fetches again. Glide would use its
        /// memory and disk caches.
        /// </summary>
        public DiskCacheStrategy DiskCacheStrategy { get; private set; } = DiskCacheStrategy.Automatic;

        /// <summary>
        /// Nothing is recorded or applied here, so the image keeps its shape. Glide would crop the
        /// loaded image to a circle.
        /// </summary>
        public RequestOptions CircleCrop()
        {
            return this;
        }

        /// <summary>
        /// Nothing is recorded or applied here, so no scaling happens. Glide would fit the image
        /// inside the view's bounds.
        /// </summary>
        public RequestOptions FitCenter()
        {
            return this;
        }

        public RequestOptions InvokeDiskCacheStrategy(DiskCacheStrategy strategy)
        {
            DiskCacheStrategy = strategy;
            return this;
        }
    }

    public interface IRequestListener
    {
        bool OnLoadFailed(GlideException p0, Java.Lang.Object p1, ITarget p2, bool p3);

        bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, ITarget p2, DataSource p3, bool p4);
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public interface ITarget
    {
    }

    public class ImageViewTarget : Java.Lang.Object, ITarget
    {
        public ImageViewTarget(ImageView view)
        {
            View = view;
        }

        public ImageView View { get; }
    }
}

namespace Com.Bumptech.Glide.Load
{
    public sealed class DataSource : Java.Lang.Object
    {
    }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    public abstract class DiskCacheStrategy : Java.Lang.Object
    {
        public static DiskCacheStrategy None { get; } = new Named("NONE");

        public static DiskCacheStrategy Automatic { get; } = new Named("AUTOMATIC");

        sealed class Named : DiskCacheStrategy
        {
            readonly string name;

            public Named(string name)
            {
                this.name = name;
            }

            public override string ToString() => name;
        }
    }

    public class GlideException : Java.Lang.Exception
    {
        public GlideException(string message) : base(message)
        {
        }
    }
}
