/*
 * Supplies the staging API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class StagingEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.staging.schoolportal.example");
    }
}
