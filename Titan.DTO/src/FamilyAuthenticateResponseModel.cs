namespace Titan.DTO
{
    public class FamilyAuthenticateResponseModel
    {
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }
}
