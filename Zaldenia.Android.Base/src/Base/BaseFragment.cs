/*
 * Gives fragments the same view-model lifecycle as the activities: OnAttach keeps the host as
 * Parent, OnCreate obtains the view model, and OnCreateView builds the views and starts LoadData,
 * which waits for the model's load task and then runs DataLoaded on the host's UI thread. Resumes
 * after the first one reload the model when it is not loaded or its load task has finished.
 * Activity results arrive through OnParentResult, which BaseActivity calls on a menu activity's
 * current fragment for image-picker results.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Debug = Zaldenia.Core.Common.Debug;
using Result = Android.App.Result;

namespace Zaldenia.Android.Base.Base
{
    public abstract partial class BaseFragment<T> : Fragment, IBaseFragment where T : ViewModel, new()
    {
        /// <summary>
        /// When true, LoadData awaits PostLoad after posting DataLoaded.
        /// </summary>
        public bool DoPostLoad { set; get; } = true;
        /// <summary>
        /// Lets the first OnResume skip the reload, since the initial load starts from
        /// OnCreateView.
        /// </summary>
        private bool _isLoaded = false;

        public T ViewModel { set; get; }
        /// <summary>
        /// Null when the host context is not an AppCompatActivity; LoadData then skips both
        /// DataLoaded and PostLoad.
        /// </summary>
        private AppCompatActivity Parent { set; get; }
        public Guid NavigationGuid { get; set; }

        public event EventHandler<MediaInteractionPickedEventArgs> ImageSelected;

        protected abstract View CreateUI(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState);

        abstract protected void DataLoaded();

        virtual protected void DataReloaded()
        {

        }

        /// <summary>
        /// DataLoaded runs through the parent's RunOnUiThread, so it depends on Parent, which
        /// OnAttach sets before OnCreateView runs.
        /// </summary>
        private async void LoadData()
        {
            if (ViewModel != null)
            {
                await ViewModel.LoadTask;

                if (Parent != null)
                {
                    Parent.RunOnUiThread(DataLoaded);

                    if (DoPostLoad)
                    {
                        await ViewModel.PostLoad();
                    }
                }
                else
                {
                    Log("Parent is null");
                }
            }
            else
            {
                Log("ViewModel is null");
            }
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            Parent = context as AppCompatActivity;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Obtained before OnCreateView, which starts loading from this model.
            ViewModel = GetViewModel();
        }

        public override void OnStart()
        {
            base.OnStart();
        }

        public override async void OnResume()
        {
            base.OnResume();

            if (!_isLoaded)
            {
                _isLoaded = true;
            }
            else
            {
                if (ViewModel != null)
                {
                    if (ViewModel.State == ViewmodelState.NotLoaded || ViewModel.LoadTask.IsCompleted)
                    {
                        await ViewModel.Reload();
                        DataReloaded();
                    }
                }
            }
        }

        /// <summary>
        /// LoadData returns at its first await, so the view is returned at once and DataLoaded
        /// follows later.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var v =  CreateUI(inflater, container, savedInstanceState);
            LoadData();
            return v;
        }

        protected virtual void OnResult(int requestCode, Result resultCode, Intent data)
        {

        }

        /// <summary>
        /// OnResult sees every forwarded result first; only Ok image-picker results are converted
        /// and raised through ImageSelected.
        /// </summary>
        public async void OnParentResult(int requestCode, Result resultCode, Intent data)
        {
            OnResult(requestCode, resultCode, data);

            if (requestCode == Constants.IMAGEPICKER)
            {
                if (resultCode == Result.Ok)
                {
                    MediaInteractionPickedEventArgs args = await CoreUtils.ImagePathToMediaInteractionPickedEventArgs(ImageUtils.GetImagePathFromResult(Activity, data));
                    ImageSelected?.Invoke(this, args);
                }
            }
        }

        protected void Log(string message)
        {
            StackFrame stackFrame = new StackTrace().GetFrame(1);
            Debug.WriteLine($"[{GetType().FullName}][{stackFrame.GetMethod()}] - {message}");
        }
    }
}
