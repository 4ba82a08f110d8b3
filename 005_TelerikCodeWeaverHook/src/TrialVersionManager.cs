/*
 * Tracks a trial period from an install time kept as an encrypted string in a current-user
 * registry value. The install time is read once and then cached. When no readable record exists,
 * or its major and minor version differ from VersionChecker.CurrentVersion, a new record with the
 * current time is written. Days left are counted from that time against a 60-day period. Since
 * IsTrial returns false, GetTrialDaysLeft gives -1 and IsExpired gives false, without reading the
 * registry.
 */
using System;
using Microsoft.Win32;


namespace Telerik.CodeWeaver.Hook
{
    internal class TrialVersionManager
    {
		private static readonly string MSNT_REGISTRY_HIVE = @"Software\Microsoft\MSNT";
        private static readonly string MSNT_VALUE_NAME = "Ext_e";
        private static readonly int TRIAL_DAYS = 60;
     
        private class TrialInfo
        {
            private static readonly char separator = '@';
            private static readonly char versionSeparator = '.';

			public TrialInfo(string version, DateTime installTime)
			{
				this.Version = version;
				this.InstallTime = installTime;
			}

            public string Version { get; private set; }
			public DateTime InstallTime { get; private set; }

            public bool AreEqualMajorAndMinorVersion(string versionToCompare)
            {
                string[] parts = this.Version.Split(new char[] { versionSeparator });
                string[] partsToCompare = versionToCompare.Split(new char[] { versionSeparator });

                // Only the first two dot-separated parts are compared, so 2.1.5 and 2.1.7 match. A
                // version with fewer than two parts makes the indexing throw.
                return (parts[0] == partsToCompare[0] && parts[1] == partsToCompare[1]);
            }

            public static TrialInfo CreateFromEncryptedString(string encryptedString)
            {
                if (!string.IsNullOrEmpty(encryptedString))
                {
                    string decryptedString = EncryptionUtil.Decrypt(encryptedString);
                    // The plain text has the form version@ticks. Anything that does not split into
                    // exactly two non-empty parts with numeric ticks gives null.
                    string[] parts = decryptedString.Split(new char[] { separator }, StringSplitOptions.RemoveEmptyEntries);

                    long time;
                    if (parts.Length == 2 && long.TryParse(parts[1], out time))
                    {
                        return new TrialInfo(parts[0], new DateTime(time));
                    }
                }

                return null;
            }

			public string ToEncryptedString()
			{
				// Written as the version, then @, then the InstallTime ticks, which is the shape
				// CreateFromEncryptedString parses.
				string stringToEncrypt = this.Version + separator + this.InstallTime.Ticks;
				return EncryptionUtil.Encrypt(stringToEncrypt);
			}
        }

		internal static bool IsExpired()
		{
			return IsTrial && GetTrialDaysLeft() < 0;
		}

		internal static int GetTrialDaysLeft()
		{
			int daysLeft = -1;

			if (IsTrial)
			{
				TimeSpan timeDiff = DateTime.Now - GetInstallTime();
				// TimeSpan.Days drops partial days, so 10.9 days since install leaves 60 - 10 =
				// 50.
				daysLeft = TRIAL_DAYS - timeDiff.Days;
			}

			return daysLeft;
		}

		internal static bool IsTrial
		{
			get { return false; }
		}

		#region Registry logic

		private static DateTime? installTime = null;
		private static DateTime GetInstallTime()
		{
			if (!installTime.HasValue)
			{
				installTime = RetrieveOrSetInstallTime();
			}

			return installTime.Value;
		}

		private static DateTime RetrieveOrSetInstallTime()
		{
			try
			{
				// CreateSubKey opens the key, or creates it if it is absent.
				using (RegistryKey trialKey = Registry.CurrentUser.CreateSubKey(MSNT_REGISTRY_HIVE))
				{
					string encryptedString = trialKey.GetValue(MSNT_VALUE_NAME) as string;
					TrialInfo trialInfo = TrialInfo.CreateFromEncryptedString(encryptedString);
					
                    // A missing or unreadable record, or a changed major.minor version, starts a
                    // new period from now. An empty CurrentVersion makes the version comparison
                    // throw, and the catch then returns DateTime.MinValue.
                    if (trialInfo == null || !trialInfo.AreEqualMajorAndMinorVersion(VersionChecker.CurrentVersion))
					{
						trialInfo = new TrialInfo(VersionChecker.CurrentVersion, DateTime.Now);
						trialKey.SetValue(MSNT_VALUE_NAME, trialInfo.ToEncryptedString());
					}

					return trialInfo.InstallTime;
				}
			}
			catch (Exception)
			{
				// return default value instead of crash in case there is no permission

				return DateTime.MinValue;
			}
		}

		#endregion
	}
}
