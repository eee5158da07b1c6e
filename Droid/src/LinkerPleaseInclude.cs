/*
 * Holds methods that only need to reference Android widget events and properties, collection and
 * property change notifications, ICommand, and two MvvmCross types. Each method attaches handlers,
 * reads, writes or constructs, so that these members count as used. What the handlers do at run
 * time does not matter. None of the methods returns anything.
 */
using System;
using Mvx = MvvmCross.Mvx;

namespace Droid
{
    /// <summary>
    /// A class for holding code which stops the Xamarin Linker from linking away required code
    /// </summary>
    public class LinkerPleaseInclude
    {
        
        public void Include(global::Android.Widget.Button button)
        {
            // Appending an empty string reads and writes Text without changing it, so both the
            // getter and the setter are referenced.
            button.Click += delegate { button.Text = button.Text + ""; };
        }
        
        public void Include(global::Android.Widget.CheckBox checkBox)
        {
            // Toggling Checked references both its getter and setter, and the handler references
            // the event.
            checkBox.CheckedChange += delegate { checkBox.Checked = !checkBox.Checked; };
        }
        
        public void Include(global::Android.Widget.Switch @switch)
        {
            @switch.CheckedChange += delegate { @switch.Checked = !@switch.Checked; };
        }
        
        public void Include(global::Android.Views.View view)
        {
            // Both Click and LongClick are referenced, each with a get and set of
            // ContentDescription.
            view.Click += delegate { view.ContentDescription = view.ContentDescription + ""; };
            view.LongClick += delegate { view.ContentDescription = view.ContentDescription + ""; };
        }
        
        public void Include(global::Android.Widget.TextView text)
        {
            text.AfterTextChanged += delegate { text.Text = text.Text + ""; };
            // Hint is touched outside any handler, so it is referenced directly rather than only
            // inside a delegate.
            text.Hint = text.Hint + "";
        }
        
        public void Include(global::Android.Widget.CheckedTextView text)
        {
            text.AfterTextChanged += delegate { text.Text = text.Text + ""; };
            text.Hint = text.Hint + "";
        }
        
        public void Include(global::Android.Widget.CompoundButton cb)
        {
            cb.CheckedChange += delegate { cb.Checked = !cb.Checked; };
        }
        
        public void Include(global::Android.Widget.SeekBar sb)
        {
            // Progress is read and written. Adding one is just a way to use both.
            sb.ProgressChanged += delegate { sb.Progress = sb.Progress+1; };
        }
        
        public void Include(global::Android.Widget.RadioGroup radioGroup)
        {
            // The typed delegate signature also references the CheckedChangeEventArgs type and its
            // CheckedId member.
            radioGroup.CheckedChange += delegate(object sender, global::Android.Widget.RadioGroup.CheckedChangeEventArgs args) { radioGroup.Check(args.CheckedId); };
        }
        
        public void Include(global::Android.Widget.RadioButton radioButton)
        {
             radioButton.CheckedChange += delegate(object sender, global::Android.Widget.CompoundButton.CheckedChangeEventArgs args) { radioButton.Checked = args.IsChecked; };
        }
        
        public void Include(global::Android.Widget.RatingBar ratingBar)
        {
             ratingBar.RatingBarChange += delegate { ratingBar.Rating = ratingBar.Rating + 0; };
        }        
        
        public void Include(global::Android.App.Activity act)
        {
             act.Title = act.Title+"";
        }        
        
        public void Include(System.Collections.Specialized.INotifyCollectionChanged changed)
        {
            // Building the string reads every property of the event args. The result is discarded.
            changed.CollectionChanged += delegate(object s, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) { var test = $"{e.Action}{e.NewItems}{e.NewStartingIndex}{e.OldItems}{e.OldStartingIndex}"; };
        }  
        
       public void Include(System.Windows.Input.ICommand command)
       {
             // References CanExecuteChanged, CanExecute and Execute together. Execute runs only
             // when CanExecute(null) returns true.
             command.CanExecuteChanged += delegate {
                if(command.CanExecute(null))
                    command.Execute(null);
            };
        }

        // Please include these methods for MVVMCross
        public void Include(MvvmCross.IoC.MvxPropertyInjector injector)
        {
            // Assigning a new instance to the parameter references the parameterless constructor.
            // The caller's argument is not affected.
            injector = new MvvmCross.IoC.MvxPropertyInjector();
        }

        public void Include(System.ComponentModel.INotifyPropertyChanged changed)
        {
            // We have to include a delegate that just does something.
            changed.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e) { var s = e.PropertyName; };
        }

        /// <summary>
        /// References both Dispose and the parameterless constructor of the binding context type.
        /// </summary>
        public void Include(MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext context)
        {
            context.Dispose();
            var context2 = new MvvmCross.Binding.BindingContext.MvxTaskBasedBindingContext();
            context2.Dispose();
        }
    }
}
