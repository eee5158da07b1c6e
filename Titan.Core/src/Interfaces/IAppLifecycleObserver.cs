/*
 * Contract for code that is told when the app moves to the foreground or background, with a flag
 * to switch those callbacks on or off.
 */
using System.Threading.Tasks;

namespace Titan.Core.Interfaces
{
    public interface IAppLifecycleObserver
    {
        Task OnApplicationForegrounded();
        Task OnApplicationBackgrounded();
        bool ShouldRaiseAppLifecycleCallbacks { get; set; }
    }
}
