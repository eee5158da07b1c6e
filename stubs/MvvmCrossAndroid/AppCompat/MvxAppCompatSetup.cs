// Stand-in for MvvmCross.Droid.Support.V7.AppCompat's application and setup: the app's Setup overrides run in MvvmCross's order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public abstract class MvxAppCompatApplication<TSetup, TApplication> : Android.App.Application
        where TSetup : MvxAppCompatSetup<TApplication>, new()
        where TApplication : class, IMvxApplication, new()
    {
        protected MvxAppCompatApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            // Builds the setup here; MvvmCross's application only registers the setup type, and
            // its setup singleton creates the setup later.
            MvxAndroidSetup.Instance = new TSetup();
        }
    }

    public abstract class MvxAppCompatSetup<TApplication> : MvxAndroidSetup where TApplication : class, IMvxApplication, new()
    {
        protected IMvxAndroidViewPresenter Presenter { get; private set; }
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected virtual IMvxIoCProvider InitializeIoC() => Mvx.IoCProvider = new MvxIoCProvider();
        protected abstract IMvxAndroidCurrentTopActivity CreateAndroidCurrentTopActivity();
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAppCompatViewPresenter(AndroidViewAssemblies);

        protected virtual IMvxViewsContainer InitializeViewLookup(IDictionary<Type, Type> viewModelViewLookup)
        {
            // Each activity is the view of the view model type its typed ViewModel property names.
            foreach (var view in AndroidViewAssemblies.SelectMany(a => a.GetTypes()).Where(t => !t.IsAbstract && typeof(MvxAppCompatActivity).IsAssignableFrom(t)))
            {
                var viewModel = view.GetProperties().FirstOrDefault(p => p.Name == "ViewModel" && p.PropertyType != typeof(IMvxViewModel))?.PropertyType;
                if (viewModel != null && !viewModelViewLookup.ContainsKey(viewModel))
                    viewModelViewLookup.Add(viewModel, view);
            }
            var container = new MvxViewsContainer();
            foreach (var pair in viewModelViewLookup)
                container.Add(pair.Key, pair.Value);
            Mvx.IoCProvider.RegisterSingleton<IMvxViewsContainer>(container);
            return container;
        }

        protected virtual void InitializeLastChance()
        {
        }

        /// <summary>
        /// Runs far fewer steps than MvvmCross's setup, with no first-chance, plugin, binding or
        /// value converter steps, all synchronously.
        /// </summary>
        internal override void Initialize()
        {
            var ioc = InitializeIoC();
            ioc.RegisterSingleton(CreateAndroidCurrentTopActivity());
            Presenter = CreateViewPresenter();
            ioc.RegisterSingleton(Presenter);
            ioc.RegisterSingleton<IMvxViewPresenter>(Presenter);
            ioc.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(new MvxMainThreadAsyncDispatcher());
            ioc.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService());
            InitializeViewLookup(new Dictionary<Type, Type>());
            Assemblies = AndroidViewAssemblies.Append(typeof(TApplication).Assembly).Distinct().ToList();
            App = new TApplication();
            ioc.RegisterSingleton(App);
            App.Initialize();
            InitializeLastChance();
        }
    }
}
