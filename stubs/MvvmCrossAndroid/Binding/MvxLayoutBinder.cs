// Stand-in for MvvmCross.Binding's layout inflation: each view's local:MvxBind "Target Source[, Converter=Name]; ..." bound to the view model.
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Platforms.Android.Core;

namespace MvvmCross.Binding
{
    internal static class MvxLayoutBinder
    {
        internal static void Bind<TOwner>(TOwner owner, View view) where TOwner : Context, IMvxBindingContextOwner
        {
            if (view.Attributes.TryGetValue("MvxBind", out var bindings) && owner.BindingContext.DataContext != null)
                foreach (var binding in bindings.Split(';').Where(b => !string.IsNullOrWhiteSpace(b)))
                    Bind(owner, view, binding);
            if (view is ViewGroup group)
                for (var i = 0; i < group.ChildCount; i++)
                    Bind(owner, group.GetChildAt(i));
        }

        private static void Bind<TOwner>(TOwner owner, View view, string binding) where TOwner : Context, IMvxBindingContextOwner
        {
            var parts = binding.Split(',');
            var words = parts[0].Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            var (target, path) = (words[0], words[1].Trim());
            // Only a Converter= option is read here, and others such as ConverterParameter are
            // ignored. The converter is found by the class name plus Converter across the setup's
            // assemblies, not from a registry.
            var converterName = parts.Skip(1).Select(p => p.Split('=')).Where(p => p[0].Trim() == "Converter").Select(p => p[1].Trim()).FirstOrDefault();
            var converter = converterName == null ? null : (IMvxValueConverter)Activator.CreateInstance(MvxAndroidSetup.Instance.Assemblies
                .SelectMany(a => a.GetTypes()).First(t => t.Name == converterName + "Converter" && typeof(IMvxValueConverter).IsAssignableFrom(t)));
            var source = owner.BindingContext.DataContext;
            // A missing source property throws here, where MvvmCross logs a binding warning and
            // leaves the view unbound.
            var property = source.GetType().GetProperty(path) ?? throw new InvalidOperationException($"MvxBind: no {path} on {source.GetType().Name}");
            object Value() => converter == null ? property.GetValue(source) : converter.Convert(property.GetValue(source), typeof(object), null, CultureInfo.CurrentUICulture);
            void Execute()
            {
                if (Value() is ICommand command && command.CanExecute(null))
                    command.Execute(null);
            }
            switch (target)
            {
                case "Click":
                    view.Click += (s, e) => Execute();
                    return;
                case "LongClick":
                    view.LongClick += (s, e) => Execute();
                    return;
                case "Text":
                    owner.BindingContext.Watch(source, path, () => ((TextView)view).Text = Value()?.ToString());
                    if (view is EditText edit)
                        edit.TextChanged += (s, e) =>
                        {
                            if (!Equals(property.GetValue(source) ?? string.Empty, edit.Text))
                                property.SetValue(source, edit.Text);
                        };
                    return;
                case "Hint":
                    owner.BindingContext.Watch(source, path, () => ((TextView)view).Hint = Value()?.ToString());
                    return;
                case "Visibility":
                    owner.BindingContext.Watch(source, path, () => view.Visibility = Value() is bool shown ? (shown ? ViewStates.Visible : ViewStates.Gone) : (ViewStates)Value());
                    return;
                case "DrawableName":
                    owner.BindingContext.Watch(source, path, () =>
                    {
                        var id = owner.Resources.GetIdentifier(Value()?.ToString(), "drawable", owner.PackageName);
                        if (id != 0)
                            ((ImageView)view).SetImageResource(id);
                    });
                    return;
                default:
                    // Any other target throws here, where MvvmCross logs that it cannot create the
                    // target binding.
                    throw new NotSupportedException($"MvxBind target {target}");
            }
        }
    }
}
