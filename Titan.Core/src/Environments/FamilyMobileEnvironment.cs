/*
 * Supplies the family mobile API base address; every other setting comes from EnvironmentConfig.
 */
using System;

namespace Titan.Core.Environments
{
    public class FamilyMobileEnvironment : EnvironmentConfig
    {
        public override Uri ApiBaseUrl => new Uri("https://family.mobile.schoolportal.example");
    }
}
