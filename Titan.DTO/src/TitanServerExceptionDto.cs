/*
 * Describes a server error as a list of messages plus three independent boolean flags.
 */
using System.Collections.Generic;

namespace Titan.DTO
{
    public class TitanServerExceptionDto
    {
        public List<string> Errors { get; set; }
        public bool IsConfirm { get; set; }
        public bool IsReload { get; set; }
        public bool IsReturnHome { get; set; }
    }
}
