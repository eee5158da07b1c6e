/*
 * Declares a single read-write Email string for implementers.
 */
namespace Titan.Core.Helpers
{
    public interface IEmailValidator
    {
        string Email { get; set; }
    }
}
