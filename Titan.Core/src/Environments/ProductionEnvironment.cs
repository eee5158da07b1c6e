/*
 * Supplies the production API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class ProductionEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.schoolportal.example");
    }
}
