/*
 * Contract for platform actions: opening the app store, prompting a review and exiting the app.
 */
namespace Titan.Core.Interfaces
{
    public interface IPlatformService
    {
        void OpenAppstore();
        void PromptReview();
        void ExitApp();
    }
}
