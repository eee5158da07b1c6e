// Stand-in for MvvmCross.Views: the presenter that shows and closes views, and the view model → view lookup.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);
        Task<bool> Close(IMvxViewModel viewModel);
    }

    public interface IMvxViewsContainer
    {
        Type GetViewType(Type viewModelType);
        void Add(Type viewModelType, Type viewType);
    }

    public class MvxViewsContainer : IMvxViewsContainer
    {
        private readonly Dictionary<Type, Type> _views = new Dictionary<Type, Type>();

        /// <summary>
        /// Looks only in the map; MvvmCross's container also asks its registered view finders
        /// before throwing.
        /// </summary>
        public Type GetViewType(Type viewModelType) =>
            _views.TryGetValue(viewModelType, out var view) ? view : throw new KeyNotFoundException($"No view for {viewModelType.FullName}");

        public void Add(Type viewModelType, Type viewType) => _views[viewModelType] = viewType;
    }
}
