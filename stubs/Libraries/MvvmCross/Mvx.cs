// Stand-in for MvvmCross.Mvx: the app-wide IoC container (the Android setup sets a new one per start).
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        public static IMvxIoCProvider IoCProvider { get; set; } = new MvxIoCProvider();
    }
}
