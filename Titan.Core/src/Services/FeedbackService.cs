/*
 * Sends user feedback to the API's mobile-feedback endpoint with the authorization header set. The
 * request adds a device description ("manufacturer: model - name"), the platform name and a fixed
 * recipient list, so callers pass only the feedback text.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Titan.Core.Interfaces;
using Titan.DTO;
using Xamarin.Essentials;

namespace Titan.Core.Services
{
    public class FeedbackService : RestService, IFeedbackService
    {
        private string[] FamilyFeedbackSegments = {"api", "FamilyMobileFeedback"};

        public FeedbackService(ISecureStorageService secureStorageService, IEnvironmentConfig config) : base(secureStorageService, config) {}

        public async Task SendFeedbackAsync(string feedback, CancellationToken token = default)
        {
            FamilyMoibleAppFeedbackRequestModel model = new FamilyMoibleAppFeedbackRequestModel()
            {
                Feedback = feedback,
                DeviceName = $"{DeviceInfo.Manufacturer}: {DeviceInfo.Model} - {DeviceInfo.Name}",
                OS = DeviceInfo.Platform.ToString(),
                EmailTo = new List<string>() { " feedback@schoolapp.example"}
            };
            await PostApiRequestAsync(model, FamilyFeedbackSegments,null, SetAuthHeader, token).ConfigureAwait(false);
        }
    }
}
