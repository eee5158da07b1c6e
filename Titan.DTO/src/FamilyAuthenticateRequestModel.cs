/*
 * Carries login credentials and device details for an authentication request.
 */
namespace Titan.DTO
{
    public class FamilyAuthenticateRequestModel
    {
        public string Browser { get; set; }
        public string DeviceId { get; set; }
        public string DeviceType { get; set; }
        public string OperatingSystem { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Getter-only, so every instance reports "Family" and it cannot be set.
        /// </summary>
        public string Portal { get { return "Family"; } }
        public string ScreenResolution { get; set; }
        public string Username { get; set; }
    }
}
