/*
 * Reads typed settings from the application configuration, either from appSettings or from a named
 * section that resolves to a NameValueCollection, converting the stored string with
 * Convert.ChangeType and falling back to a caller-supplied default when the key is absent.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;

namespace Groundwork.Utility.Configuration
{
    public static class Configuration
    {
        public static T GetSetting<T>(string key, T defaultValue) where T : IConvertible
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            // This check only matters for reference types such as string, since a value-type T is
            // never null.
            if (null == defaultValue)
            {
                throw new ArgumentException("defaultValue");
            }

            var config = ConfigurationManager.AppSettings;

            // If AppSettings itself is null this overload returns default(T), not defaultValue.
            return null == config ? default(T) : GetConfigurationValue(config, key, defaultValue);
        }

        /// <summary>
        /// Retrieves application settings defined under specified section.
        /// </summary>
        /// <param name="key">App setting key</param>
        /// <param name="defaultValue">Default value of the config key, if not specified.</param>
        /// <param name="section">Section name</param>
        /// <returns>value</returns>
        /// <example>
        /// //web.config
        /// &lt;applicationSettings&gt;
        /// &lt;SomeSection&gt;
        /// &lt;add key="MaxConnection" value="109"/&gt;
        /// &lt;/SomeSection &gt;
        /// &lt;/applicationSettings&gt;
        ///
        /// var maxConnection = Configuration.GetSetting&lt;int&gt;("SomeSection", "MaxConnection", 100);
        /// </example>
        public static T GetSetting<T>(string section, string key, T defaultValue) where T : IConvertible
        {
            if (string.IsNullOrEmpty(section))
            {
                throw new ArgumentNullException("section");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            if (null == defaultValue)
            {
                throw new ArgumentException("defaultValue");
            }

            // The as cast yields null both when the section is absent and when its handler does
            // not produce a NameValueCollection, and either case returns defaultValue.
            var config = ConfigurationManager.GetSection(section) as NameValueCollection;
            return null == config ? defaultValue : GetConfigurationValue(config, key, defaultValue);
        }

        internal static T GetConfigurationValue<T>(NameValueCollection config, string key, T defaultValue)
        {
            if (null == config)
            {
                throw new ArgumentException("config");
            }

            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }


            if (null == defaultValue)
            {
                throw new ArgumentException("defaultValue");
            }

            var element = config[key];

            // With the documented example, a value of "109" and T of int give 109, a missing key
            // gives the default of 100, and a value like "abc" makes ChangeType throw a
            // FormatException.
            return null != element ? (T)Convert.ChangeType(element, typeof(T)) : defaultValue;
        }

    }
}
