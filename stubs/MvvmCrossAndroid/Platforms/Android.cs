// Stand-in for MvvmCross.Platforms.Android: the top activity, the setup every start runs once, the presenter interface and its attribute.
using System.Collections.Generic;
using System.Reflection;
using Android.App;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup
    {
        internal static MvxAndroidSetup Instance;
        private bool _initialized;

        internal IMvxApplication App { get; set; }
        internal IEnumerable<Assembly> Assemblies { get; set; }

        /// <summary>
        /// Unlocked flag check; MvvmCross's setup singleton locks around initialization and can
        /// also run it in the background.
        /// </summary>
        internal void EnsureInitialized()
        {
            if (_initialized)
                return;
            _initialized = true;
            Initialize();
        }

        internal abstract void Initialize();
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Class)]
    public sealed class MvxActivityPresentationAttribute : System.Attribute
    {
    }
}
