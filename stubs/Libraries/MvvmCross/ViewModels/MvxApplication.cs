// Stand-in for MvvmCross.ViewModels' application: Initialize, the creatable types to register, and the app start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
        IMvxAppStart AppStart { get; }
    }

    public interface IMvxAppStart
    {
        Task StartAsync();
        bool IsStarted { get; }
    }

    public class MvxApplication : IMvxApplication
    {
        public IMvxAppStart AppStart { get; private set; }

        public virtual void Initialize() { }

        protected IEnumerable<Type> CreatableTypes() =>
            GetType().Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.GetConstructors().Any());

        /// <summary>
        /// Here the app start is only kept in AppStart; MvvmCross registers it in the IoC container
        /// as IMvxAppStart.
        /// </summary>
        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel =>
            AppStart = new AppStartTo<TViewModel>();

        private class AppStartTo<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
        {
            public bool IsStarted { get; private set; }

            public Task StartAsync()
            {
                IsStarted = true;
                return Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TViewModel>();
            }
        }
    }
}
