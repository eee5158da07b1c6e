/*
 * Picks the environment configuration in the static constructor from the name saved in
 * Settings.Environment, and picks it again whenever Invalidate is called.
 */
using System;
using Titan.Core.Environments;
using Titan.Core.Helpers;
using Titan.Core.Interfaces;

namespace Titan.Core
{
	public static class AppConfig
	{
		public static IEnvironmentConfig Environment { get; private set; }

		static AppConfig()
		{
			ApplyConfigurations();
		}

		public static void Invalidate()
		{
			ApplyConfigurations();
		}

		private static void ApplyConfigurations()
		{
			// The environment saved from Debug options wins; with none stored, production.
			Environment = GetEnvironmentOverride() ?? new ProductionEnvironment();
		}

		public static IEnvironmentConfig GetEnvironmentOverride()
		{
			string env = Settings.Environment;

			if (string.IsNullOrEmpty(env))
			{
				return null;
			}

			// The stored name is matched against environment class names. Any other non-empty name
			// yields FamilyMobileEnvironment, while an empty or null name returns null so the
			// caller falls back to production.
			switch (env)
			{
				case nameof(DemoEnvironment):
					return new DemoEnvironment();
				case nameof(ProductionEnvironment):
					return new ProductionEnvironment();
				case nameof(FeatureEnvironment):
					return new FeatureEnvironment();
				case nameof(StagingEnvironment):
					return new StagingEnvironment();
				case nameof(TestEnvironment):
					return new TestEnvironment();
				default:
					return new FamilyMobileEnvironment();
			}
		}
	}
}
