/*
 * Wraps a modal, non-cancelable progress dialog behind one boolean property so a data binding can
 * show or hide it. Whether the dialog exists is the visible state.
 */
using Android.App;
using Droid;

namespace Droid.CustomViews
{
    public class BindableProgress
    {
        private readonly Activity _context;
        private Dialog _dialog;

        public BindableProgress(Activity context)
        {
            _context = context;
        }

        public bool Visible
        {
            get
            {
                return _dialog != null;
            }
            set
            {
                // A repeated set with the same value is ignored, so a second true never stacks a
                // second dialog and false with no dialog never dereferences null.
                if (value == Visible)
                {
                    return;
                }

                if (value)
                {
                    // A dialog cannot be shown on a finishing or destroyed activity, so the
                    // request is dropped and Visible stays false.
                    if(_context.IsFinishing || _context.IsDestroyed)
                    {
                        return;
                    }

                    _dialog = new Dialog(_context, Resource.Style.ProgressDialogTheme);
                    _dialog.SetContentView(Resource.Layout.progress);
                    _dialog.SetCancelable(false);
                    _dialog.Show();
                }
                else
                {
                    _dialog.Dismiss();
                    _dialog = null;
                }
            }
        }
    }
}
