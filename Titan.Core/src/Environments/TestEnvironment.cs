/*
 * Supplies the test API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class TestEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.test.schoolportal.example");
    }
}
