// Stand-in for MvvmCross.IoC.MvxPropertyInjector (only named by the app's linker hints).
namespace MvvmCross.IoC
{
    public class MvxPropertyInjector
    {
    }
}
