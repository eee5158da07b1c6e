// Stand-in for Android.Widget: the widgets the layouts use and the ones the app's linker list names.
using System;
using Android.Graphics.Drawables;
using Android.Views;
#pragma warning disable CS0067 // events the app subscribes to that no stand-in raises

namespace Android.Widget
{
    public class TextView : View
    {
        private readonly Drawable[] _compoundDrawables = new Drawable[4];
        private string _text = string.Empty;

        public string Text
        {
            get => _text;
            set
            {
                if (_text == (value ?? string.Empty))
                    return;
                _text = value ?? string.Empty;
                TextChanged?.Invoke(this, EventArgs.Empty);
                AfterTextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Hint { get; set; }
        public event EventHandler TextChanged;
        public event EventHandler AfterTextChanged;
        public Drawable[] GetCompoundDrawables() => _compoundDrawables;
    }

    public class EditText : TextView
    {
    }

    public class Button : TextView
    {
    }

    public class CheckedTextView : TextView
    {
    }

    public class CompoundButton : Button
    {
        /// <summary>
        /// Setting Checked raises no CheckedChange, unlike Android, which calls the listener when
        /// the state changes.
        /// </summary>
        public bool Checked { get; set; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            /// <summary>
            /// Never set here, so always false, unlike Android's.
            /// </summary>
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
    }

    public class Switch : CompoundButton
    {
    }

    public class RadioButton : CompoundButton
    {
    }

    public class ImageView : View
    {
        // The name of the drawable shown (stand-in only).
        public string ImageName { get; internal set; }

        public void SetImageResource(int resId) => ImageName = StandIn.AppResources.Name(resId);
    }

    public class ProgressBar : View
    {
        public int Progress { get; set; }
    }

    public class SeekBar : ProgressBar
    {
        public event EventHandler ProgressChanged;
    }

    public class RatingBar : View
    {
        public float Rating { get; set; }
        public event EventHandler RatingBarChange;
    }

    public class LinearLayout : ViewGroup
    {
    }

    public class FrameLayout : ViewGroup
    {
    }

    public class ScrollView : FrameLayout
    {
    }

    public class RadioGroup : LinearLayout
    {
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        /// <summary>
        /// Does nothing here; Android checks the button with that id and raises CheckedChange.
        /// </summary>
        public void Check(int id)
        {
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public int CheckedId { get; }
        }
    }
}
