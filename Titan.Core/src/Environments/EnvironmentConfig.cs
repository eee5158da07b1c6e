/*
 * Shared base for environment settings: subclasses supply only the API base address and inherit
 * the timeout, the bundle identifier and a name.
 */
using Titan.Core.Interfaces;
using System;

namespace Titan.Core.Environments
{
    public abstract class EnvironmentConfig : IEnvironmentConfig
    {
        public const int DEFAULT_TIMEOUT_SEC = 30;

        public abstract Uri ApiBaseUrl { get; }
        /// <summary>
        /// Subclasses may override this; otherwise it is DEFAULT_TIMEOUT_SEC, 30 seconds.
        /// </summary>
        public virtual TimeSpan DefaultTimeout => TimeSpan.FromSeconds(DEFAULT_TIMEOUT_SEC);
        /// <summary>
        /// Comes from the runtime type, so a StagingEnvironment instance reports
        /// "StagingEnvironment".
        /// </summary>
        public string EnvironmentName => GetType().Name;

        public virtual string BundleId => "com.example.familyapp.qa";
    }
}
