/*
 * Response holding two strings: a token and a refresh token.
 */
namespace Titan.DTO
{
    public class FamilyRefreshTokenResponseModel
    {
        public string RefreshToken { get; set; }
        public string Token { get; set; }
    }
}
