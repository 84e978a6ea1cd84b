/*
 * Base class that hands subclasses the application-wide Configurator via
 * ChordEdit.CurrentConfiguration, which throws if none has been set.
 */
namespace ChordEdit
{
	using System;

	public class ConfigurationUser
	{
		public Configurator Configuration {
			get {
				Configurator cfg = ChordEdit.CurrentConfiguration;
				if (cfg == null) {
					throw new ApplicationException("ConfigurationUser: attempt to access missing Configurator");
				}
				return cfg;
			}
		}

		public ConfigurationUser()
		{
		}
	}
}
