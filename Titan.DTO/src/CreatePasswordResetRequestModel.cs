/*
 * Holds the email and base URL sent to request a password reset.
 */
namespace Titan.DTO
{
    public class CreatePasswordResetRequestModel
    {
        public string Email { get; set; }
        public string BaseUrl { get; set; }
    }
}
