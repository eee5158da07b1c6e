/*
 * Boots the MvvmCross application in a fixed order: it sets the default thread culture to en-US,
 * fills the IoC container, starts connectivity tracking and makes LaunchViewModel the first
 * screen.
 */
using System.Globalization;
using Acr.UserDialogs;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using MvvmCross.Plugin.Messenger;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;
using Titan.Core.Services;
using Titan.Core.ViewModels;

namespace Titan.Core
{
    public class App : MvxApplication
    {
        public const string SERVICES_POSTFIX = "Service";

        public override void Initialize()
        {
            SetCultureInfo();

            InitializeIoc();

            ConnectivityHelper.Initialize();

            RegisterAppStart<LaunchViewModel>();
        }

        void SetCultureInfo()
        {
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("en-US");
        }

        void InitializeIoc()
        {
            Mvx.IoCProvider.RegisterSingleton<IUserDialogs>(() => UserDialogs.Instance);
            Mvx.IoCProvider.RegisterSingleton<IFingerprint>(() => CrossFingerprint.Current);

            // Reading AppConfig.Environment runs AppConfig's static constructor, and the instance
            // it returns is registered as is, so a later AppConfig.Invalidate does not change what
            // gets resolved.
            Mvx.IoCProvider.RegisterSingleton<IEnvironmentConfig>(AppConfig.Environment);
            Mvx.IoCProvider.RegisterSingleton<IMemoryCache>(new MemoryCache(new MemoryCacheOptions()));
            Mvx.IoCProvider.LazyConstructAndRegisterSingleton<ISecureStorageService, SecureStorageService>();

            // Each creatable type here whose name ends in "Service" is registered against its
            // interfaces and built on first resolve.
            CreatableTypes().EndingWith(SERVICES_POSTFIX).AsInterfaces().RegisterAsLazySingleton();
        }
    }
}
