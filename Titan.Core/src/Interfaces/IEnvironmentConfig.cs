/*
 * Read-only environment settings; RestService takes its base address from ApiBaseUrl, and
 * EnvironmentConfig implements this.
 */
using System;

namespace Titan.Core.Interfaces
{
    public interface IEnvironmentConfig
    {
        Uri ApiBaseUrl { get; }
        TimeSpan DefaultTimeout { get; }
        string EnvironmentName { get; }
        string BundleId {  get; }
    }
}
