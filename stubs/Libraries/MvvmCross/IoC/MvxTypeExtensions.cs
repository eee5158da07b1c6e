// Stand-in for MvvmCross.IoC's registration helpers: CreatableTypes().EndingWith().AsInterfaces().RegisterAsLazySingleton().
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.IoC
{
    public static class MvxTypeExtensions
    {
        public static IEnumerable<Type> EndingWith(this IEnumerable<Type> types, string postfix) =>
            types.Where(t => t.Name.EndsWith(postfix, StringComparison.Ordinal));

        public static IEnumerable<(Type Type, Type[] Interfaces)> AsInterfaces(this IEnumerable<Type> types) =>
            types.Select(t => (t, t.GetInterfaces()));

        // One lazily made instance of each type, shared by all its interfaces.
        public static void RegisterAsLazySingleton(this IEnumerable<(Type Type, Type[] Interfaces)> pairs)
        {
            foreach (var (type, interfaces) in pairs)
            {
                var instance = new Lazy<object>(() => Mvx.IoCProvider.IoCConstruct(type));
                foreach (var face in interfaces)
                    Mvx.IoCProvider.RegisterSingleton(face, () => instance.Value);
            }
        }
    }
}
