// Stand-in for MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatViewPresenter: view models shown as activities started by intent.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatViewPresenter : IMvxAndroidViewPresenter
    {
        /// <summary>
        /// The assemblies are ignored here; MvvmCross's presenter reads presentation attributes
        /// from the views in them.
        /// </summary>
        public MvxAppCompatViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
        }

        protected Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request) =>
            new Intent(CurrentActivity ?? Application.Context, Mvx.IoCProvider.Resolve<IMvxViewsContainer>().GetViewType(request.ViewModelType))
                .PutExtra(MvxAppCompatActivity.RequestKey, request.ViewModelType.AssemblyQualifiedName);

        public Task<bool> Show(MvxViewModelRequest request)
        {
            (CurrentActivity ?? Application.Context).StartActivity(CreateIntentForRequest(request));
            return Task.FromResult(true);
        }

        public Task<bool> Close(IMvxViewModel viewModel)
        {
            var view = MvxAppCompatActivity.Live.LastOrDefault(a => a.ViewModel == viewModel);
            view?.Finish();
            return Task.FromResult(view != null);
        }
    }
}
