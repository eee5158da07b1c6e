/*
 * Carries feedback text with the device OS and name, plus a list of recipient email addresses.
 */
using System.Collections.Generic;
namespace Titan.DTO
{
    public class FamilyMoibleAppFeedbackRequestModel
    {
        public string Feedback { get; set; }
        public string OS { get; set; }
        public string DeviceName { get; set; }
        public List<string> EmailTo { get; set; }
    }
}
