/*
 * Reads installed version strings from a local-machine registry key. CurrentVersion comes from the
 * key's default value, and VersionFriendlyName comes from a named value. Any failure, including a
 * missing key or value, yields an empty string.
 */
using System;

using Microsoft.Win32;


namespace Telerik.CodeWeaver.Hook
{
    internal class VersionChecker
    {
        private const string CURRENT_VERSION_REGISTRY_KEY = @"Software\Telerik\JustMock\1.0\Version";
        private const string CURRENT_VERSION_FRIENDLY_NAME = "VersionFriendlyName";

        internal static string CurrentVersion
        {
            get
            {
                try
                {
                    // OpenSubKey returns null for a missing key, so the following GetValue throws
                    // and the catch returns an empty string.
                    using (RegistryKey trialKey = Registry.LocalMachine.OpenSubKey(CURRENT_VERSION_REGISTRY_KEY))
                    {
                        // An empty value name reads the key's default value.
                        return trialKey.GetValue("").ToString();
                    }
                }
                catch
                {
                    return "";
                }
            }
        }

        internal static string VersionFriendlyName
        {
            get
            {
                try
                {
                    using (RegistryKey trialKey = Registry.LocalMachine.OpenSubKey(CURRENT_VERSION_REGISTRY_KEY))
                    {
                        return trialKey.GetValue(CURRENT_VERSION_FRIENDLY_NAME).ToString();
                    }
                }
                catch
                {
                    return "";
                }
            }
        }
    }
}
