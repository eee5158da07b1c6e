using System;

namespace Titan.DTO
{
    /// <summary>
    /// Body of a 503 answer: when the maintenance starts.
    /// </summary>
    public class MaintenanceResponseModel
    {
        public DateTime Start { get; set; }
    }
}
