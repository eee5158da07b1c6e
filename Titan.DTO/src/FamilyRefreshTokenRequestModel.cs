/*
 * Groups a refresh token with a person id, device id and device type in one request.
 */
namespace Titan.DTO
{
    public class FamilyRefreshTokenRequestModel
    {
        public string PersonId { get; set; }
        public string DeviceId { get; set; }
        public string RefreshToken { get; set; }
        public string DeviceType { get; set; }
    }
}
