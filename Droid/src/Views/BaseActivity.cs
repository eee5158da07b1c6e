/*
 * Base activities for the app's MvvmCross screens. Each one creates a progress dialog wrapper and,
 * in OnCreate, binds the wrapper's Visible to the view model's IsBusy, so a busy BaseViewModel
 * shows a blocking spinner. When the activity is destroyed, an open dialog is dismissed first.
 * Back navigation pops fragments before it finishes the activity. The generic subclass only
 * retypes ViewModel.
 */
using Android.Arch.Lifecycle;
using Android.OS;
using Android.Support.V7.App;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.ViewModels;
using Droid.CustomViews;
using AApp = Android.App;
using Titan.Core.ViewModels;

namespace Droid.Views
{
    public abstract class BaseActivity : MvxAppCompatActivity, ILifecycleObserver
    {
        public BindableProgress ProgressDialog { get; set; }

        public BaseActivity()
        {
            ProgressDialog = new BindableProgress(this);
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Lifecycle.AddObserver(this);

            this.CreateBinding(ProgressDialog).For(v => v.Visible).To<BaseViewModel>(vm => vm.IsBusy).Apply();
        }

        protected override void OnDestroy()
        {
            // The dialog is dismissed before base.OnDestroy so it does not outlive the window of
            // the activity it belongs to.
            if(ProgressDialog?.Visible ?? false)
            {
                ProgressDialog.Visible = false;
            }

            base.OnDestroy();
        }

        public override void OnBackPressed()
        {
            if (SupportFragmentManager.BackStackEntryCount > 0)
            {
                SupportFragmentManager.PopBackStackImmediate();
            }
            else
            {
                this.Finish();
            }
        }
    }

    public abstract class BaseActivity<TViewModel> : BaseActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
