namespace Titan.DTO
{
    public class FamilyGetUserSessionDataResponseModel
    {
        public string PersonId { get; set; }
    }
}
