/*
 * Supplies the demo API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class DemoEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.demo.schoolportal.example");
    }
}
