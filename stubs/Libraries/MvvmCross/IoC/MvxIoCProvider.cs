// Stand-in for MvvmCross.IoC's container: singletons (eager or lazy), types, and constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void RegisterSingleton(Type interfaceType, Func<object> constructor);
        void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;
        T Resolve<T>() where T : class;
        object Resolve(Type type);
        bool TryResolve<T>(out T resolved) where T : class;
        bool CanResolve<T>() where T : class;
        object IoCConstruct(Type type);
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly Dictionary<Type, Func<object>> _resolvers = new Dictionary<Type, Func<object>>();

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class =>
            Register(typeof(TInterface), () => instance);

        public void RegisterSingleton<TInterface>(Func<TInterface> constructor) where TInterface : class =>
            RegisterSingleton(typeof(TInterface), constructor);

        public void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            var instance = new Lazy<object>(constructor);
            Register(interfaceType, () => instance.Value);
        }

        public void LazyConstructAndRegisterSingleton<TInterface, TType>() where TInterface : class where TType : class, TInterface =>
            RegisterSingleton(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface =>
            Register(typeof(TInterface), () => IoCConstruct(typeof(TType)));

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        /// <summary>
        /// An unregistered type throws InvalidOperationException here; MvvmCross throws its own
        /// MvxIoCResolveException.
        /// </summary>
        public object Resolve(Type type) =>
            TryResolve(type, out var resolved) ? resolved : throw new InvalidOperationException($"Nothing registered for {type.FullName}");

        public bool TryResolve<T>(out T resolved) where T : class
        {
            var found = TryResolve(typeof(T), out var value);
            resolved = (T)value;
            return found;
        }

        public bool CanResolve<T>() where T : class
        {
            lock (_resolvers)
                return _resolvers.ContainsKey(typeof(T));
        }

        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        private void Register(Type type, Func<object> resolver)
        {
            lock (_resolvers)
                _resolvers[type] = resolver;
        }

        private bool TryResolve(Type type, out object resolved)
        {
            Func<object> resolver;
            lock (_resolvers)
                _resolvers.TryGetValue(type, out resolver);
            resolved = resolver?.Invoke();
            return resolver != null;
        }
    }
}
