// Stand-in for MvvmCross.Binding.BindingContext: the view's binding context and fluent one-way bindings (view model → target).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        MvxTaskBasedBindingContext BindingContext { get; }
    }

    public class MvxTaskBasedBindingContext : IDisposable
    {
        private readonly List<Action> _unbind = new List<Action>();

        public object DataContext { get; set; }

        // Applies now and again, on the main thread, whenever the source property changes.
        internal void Watch(object source, string property, Action apply)
        {
            apply();
            if (!(source is INotifyPropertyChanged notifier))
                return;
            PropertyChangedEventHandler changed = (s, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == property)
                    StandIn.Device.Main.Execute(apply);
            };
            notifier.PropertyChanged += changed;
            _unbind.Add(() => notifier.PropertyChanged -= changed);
        }

        public void Dispose()
        {
            _unbind.ForEach(unbind => unbind());
            _unbind.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescription<TTarget> CreateBinding<TTarget>(this TTarget self) where TTarget : class, IMvxBindingContextOwner =>
            new MvxFluentBindingDescription<TTarget>(self, self);

        public static MvxFluentBindingDescription<TTarget> CreateBinding<TTarget>(this IMvxBindingContextOwner self, TTarget target) where TTarget : class =>
            new MvxFluentBindingDescription<TTarget>(self, target);
    }

    public class MvxFluentBindingDescription<TTarget> where TTarget : class
    {
        private readonly IMvxBindingContextOwner _owner;
        private readonly TTarget _target;
        private string _targetProperty;
        private string _sourceProperty;

        public MvxFluentBindingDescription(IMvxBindingContextOwner owner, TTarget target)
        {
            _owner = owner;
            _target = target;
        }

        public MvxFluentBindingDescription<TTarget> For(Expression<Func<TTarget, object>> targetProperty)
        {
            _targetProperty = Member(targetProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget> To<TSource>(Expression<Func<TSource, object>> sourceProperty)
        {
            _sourceProperty = Member(sourceProperty);
            return this;
        }

        public void Apply()
        {
            var source = _owner.BindingContext.DataContext;
            if (source == null)
                return;
            var from = source.GetType().GetProperty(_sourceProperty);
            var to = _target.GetType().GetProperty(_targetProperty);
            // Apply binds nothing when DataContext is null, and a DataContext set later is never
            // picked up, unlike MvvmCross, which rebinds its bindings when the data context
            // changes. Bindings here are also always one-way.
            _owner.BindingContext.Watch(source, _sourceProperty, () => to.SetValue(_target, from.GetValue(source)));
        }

        private static string Member(LambdaExpression expression) =>
            ((MemberExpression)(expression.Body is UnaryExpression convert ? convert.Operand : expression.Body)).Member.Name;
    }
}
