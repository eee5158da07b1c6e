/*
 * Contract for sending a feedback string, cancellable through the token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Titan.Core.Interfaces
{
    public interface IFeedbackService
    {
        Task SendFeedbackAsync(string feedback, CancellationToken token = default);
    }
}
