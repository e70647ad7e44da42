// Stand-in for Android.Support.V4.App.FragmentManager and FragmentTransaction (Xamarin.Android.Support.Fragment).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Runtime;
using Android.Views;

namespace Android.Support.V4.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();
        readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();
        int state;

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public bool ExecutePendingTransactions()
        {
            var any = pending.Count > 0;
            while (pending.Count > 0)
            {
                var transaction = pending[0];
                pending.RemoveAt(0);
                transaction.Execute();
            }

            return any;
        }

        /// <summary>A commit runs once the activity is created, on the UI thread.</summary>
        internal void Enqueue(FragmentTransaction transaction)
        {
            pending.Add(transaction);
            if (state >= Activity.Created)
            {
                Host.Post(() => ExecutePendingTransactions());
            }
        }

        internal void MoveTo(int newState)
        {
            if (newState == Activity.Created && state == Activity.Initial)
            {
                state = newState;
                ExecutePendingTransactions();
                return;
            }

            state = newState;
            foreach (var fragment in fragments.ToList())
            {
                if (newState == Activity.Destroyed)
                {
                    Remove(fragment);
                }
                else
                {
                    Move(fragment, newState);
                }
            }
        }

        internal void Add(int containerViewId, Fragment fragment)
        {
            var container = containerViewId == 0 ? null : activity.FindViewById<ViewGroup>(containerViewId)
                ?? throw new InvalidOperationException("No view found for id " + containerViewId + " for fragment " + fragment.GetType().Name);
            fragment.Activity = activity;
            fragment.Id = containerViewId;
            fragments.Add(fragment);
            fragment.OnAttach(activity);
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(activity.LayoutInflater, container, null);
            if (fragment.View != null)
            {
                container?.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }

            fragment.OnActivityCreated(null);
            fragment.State = Activity.Created;
            Move(fragment, state);
        }

        internal void Remove(Fragment fragment)
        {
            if (!fragments.Remove(fragment))
            {
                return;
            }

            Move(fragment, Activity.Created);
            fragment.OnDestroyView();
            fragment.View?.Parent?.RemoveView(fragment.View);
            fragment.View = null;
            fragment.OnDestroy();
            fragment.OnDetach();
            fragment.State = Activity.Initial;
            fragment.Activity = null;
        }

        internal void Replace(int containerViewId, Fragment fragment)
        {
            foreach (var old in fragments.Where(f => f.Id == containerViewId).ToList())
            {
                Remove(old);
            }

            Add(containerViewId, fragment);
        }

        static void Move(Fragment fragment, int target)
        {
            while (fragment.State < target)
            {
                if (fragment.State == Activity.Created)
                {
                    fragment.State = Activity.Started;
                    fragment.OnStart();
                }
                else
                {
                    fragment.State = Activity.Resumed;
                    fragment.OnResume();
                }
            }

            while (fragment.State > target && fragment.State > Activity.Created)
            {
                if (fragment.State == Activity.Resumed)
                {
                    fragment.State = Activity.Started;
                    fragment.OnPause();
                }
                else
                {
                    fragment.State = Activity.Created;
                    fragment.OnStop();
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> steps = new List<Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Step(() => manager.Replace(containerViewId, fragment));

        /// <summary>
        /// Committing the same transaction twice queues it again here; the real one throws
        /// IllegalStateException.
        /// </summary>
        public int Commit()
        {
            manager.Enqueue(this);
            // Always 0 here; the real commit returns the back stack entry id, or a negative number
            // when the transaction was not added to the back stack.
            return 0;
        }

        FragmentTransaction Step(Action step)
        {
            steps.Add(step);
            return this;
        }

        internal void Execute() => steps.ForEach(step => step());
    }
}
