// Stand-in for MvvmCross.Navigation: navigation through the IoC-registered presenter, on the main thread.
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        Task Navigate<TViewModel>() where TViewModel : IMvxViewModel;
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        private static IMvxViewPresenter Presenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();

        /// <summary>
        /// Shows a bare type request; MvvmCross's service first loads the view model and raises
        /// navigation events.
        /// </summary>
        public Task Navigate<TViewModel>() where TViewModel : IMvxViewModel =>
            MvxMainThreadAsyncDispatcher.Current.ExecuteOnMainThreadAsync(() => Presenter.Show(new MvxViewModelRequest(typeof(TViewModel))));

        public async Task<bool> Close(IMvxViewModel viewModel)
        {
            var closed = false;
            await MvxMainThreadAsyncDispatcher.Current.ExecuteOnMainThreadAsync(async () => closed = await Presenter.Close(viewModel));
            return closed;
        }
    }
}
