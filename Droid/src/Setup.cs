/*
 * Configures MvvmCross for the Android head. It plugs in MainPresenter and registers the
 * messenger, platform service and fingerprint service as lazy singletons. It points the
 * fingerprint plugin at the current activity and a custom dialog fragment. It sends two view
 * models to one activity. The top activity that MvvmCross sees is taken from CrossCurrentActivity,
 * which MainApplication keeps current.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Droid.Presenters;
using Droid.Services;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Titan.Core;
using Titan.Core.ViewModels;

namespace Droid
{
    public class Setup : MvxAppCompatSetup<Titan.Core.App>
    {
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MainPresenter(AndroidViewAssemblies);
        }

        protected override IMvxIoCProvider InitializeIoC()
        {
            var ioc = base.InitializeIoC();

            // The lambda resolves the top activity each time a dialog needs one, not once at
            // setup.
            UserDialogs.Init(() => ioc.Resolve<IMvxAndroidCurrentTopActivity>().Activity);

            // Lazy registration means each service is constructed on its first resolve, and that
            // one instance is then shared.
            ioc.LazyConstructAndRegisterSingleton<IMvxMessenger, MvxMessengerHub>();
            ioc.LazyConstructAndRegisterSingleton<Titan.Core.Interfaces.IPlatformService, PlatformService>();
            ioc.LazyConstructAndRegisterSingleton<IFingerprint, FingerprintService>();
            
            CrossFingerprint.SetCurrentActivityResolver(() => CrossCurrentActivity.Current.Activity);
            CrossFingerprint.SetDialogFragmentType<Views.Fragments.TitanFingerPrintDialog>();
            
            return ioc;
        }

        protected override void InitializeLastChance()
        {
            // The cast relies on CreateViewPresenter returning a MainPresenter. The messenger is
            // resolved here because the IoC registrations already exist by this point.
            base.InitializeLastChance();
            ((MainPresenter)Presenter).ConfigureApplicationLifecycleCallbacks(Mvx.IoCProvider.Resolve<IMvxMessenger>());
        }
        
        protected override IMvxViewsContainer InitializeViewLookup(IDictionary<Type, Type> viewModelViewLookup)
        {
            // Both view models map to the same activity. Dictionary.Add throws if either type is
            // already a key, and the entries go in before the base call so that it sees them.
            viewModelViewLookup.Add(typeof(NoInternetViewModel), typeof(Views.UnavailableActivity));
            viewModelViewLookup.Add(typeof(MaintenanceViewModel), typeof(Views.UnavailableActivity));
            return base.InitializeViewLookup(viewModelViewLookup);
        }

        /// <summary>
        /// Takes the place of the default MvvmCross top-activity tracking, so that MvvmCross and
        /// the plugins all read the same tracked activity.
        /// </summary>
        private class ApplicationCallbacksCurrentTopActivity : IMvxAndroidCurrentTopActivity
        {
            public Activity Activity => CrossCurrentActivity.Current.Activity;
        }

        protected override IMvxAndroidCurrentTopActivity CreateAndroidCurrentTopActivity()
        {
            return new ApplicationCallbacksCurrentTopActivity();
        }
    }
}
