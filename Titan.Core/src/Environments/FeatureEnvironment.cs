/*
 * Supplies the feature API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class FeatureEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.feature.schoolportal.example");
    }
}
