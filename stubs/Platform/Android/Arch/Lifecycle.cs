// Stand-in for Android.Arch.Lifecycle: lifecycles that call their observers' [Lifecycle.Event.OnStart]/[OnStop] methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Android.Arch.Lifecycle
{
    public interface ILifecycleObserver
    {
    }

    public class Lifecycle : Java.Lang.Object
    {
        private readonly List<ILifecycleObserver> _observers = new List<ILifecycleObserver>();

        /// <summary>
        /// Adding an observer replays no past events here, while Android's lifecycle brings a new
        /// observer up to the current state at once.
        /// </summary>
        public void AddObserver(ILifecycleObserver observer) => _observers.Add(observer);

        internal void Raise<TEvent>() where TEvent : Attribute
        {
            foreach (var observer in _observers.ToArray())
                foreach (var method in observer.GetType().GetMethods().Where(m => m.GetCustomAttribute<TEvent>() != null))
                    method.Invoke(observer, null);
        }

        public class Event
        {
            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnStartAttribute : Attribute
            {
            }

            [AttributeUsage(AttributeTargets.Method)]
            public sealed class OnStopAttribute : Attribute
            {
            }
        }
    }

    // The whole app's lifecycle: started while any of its activities is, stopped when none is.
    public sealed class ProcessLifecycleOwner
    {
        private static readonly ProcessLifecycleOwner Instance = new ProcessLifecycleOwner();

        public static ProcessLifecycleOwner Get() => Instance;
        public Lifecycle Lifecycle { get; internal set; } = new Lifecycle();
    }
}
