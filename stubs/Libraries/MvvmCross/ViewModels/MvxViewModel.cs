// Stand-in for MvvmCross.ViewModels' view model: lifecycle calls made by the views, and main-thread dispatch.
using System;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroyed(bool viewFinishing = true);
        void Prepare();
        Task Initialize();
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }
        public virtual void ViewDestroyed(bool viewFinishing = true) { }
        public virtual void Prepare() { }
        public virtual Task Initialize() => Task.CompletedTask;

        protected Task InvokeOnMainThreadAsync(Func<Task> action) => MvxMainThreadAsyncDispatcher.Current.ExecuteOnMainThreadAsync(action);
    }

    /// <summary>
    /// Carries only the view model type; MvvmCross's request also carries parameter and
    /// presentation value bundles.
    /// </summary>
    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        public Type ViewModelType { get; }
    }
}
