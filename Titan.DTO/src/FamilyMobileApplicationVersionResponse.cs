/*
 * Response carrying a single string for the minimum mobile application version.
 */
namespace Titan.DTO
{
    public class FamilyMobileApplicationVersionResponse
    {
        public string MinimumVersion { get; set; }
    }
}
