// Stand-in of Enterprise Single Sign-On's credential lookup (a sign-in service, not rebuilt).
// The affiliate applications and their credentials come from the file that the setting
// SSO_CREDENTIALS_FILE names on this machine, one line each: Application=User:Password
using System;
using System.IO;

namespace Microsoft.EnterpriseSingleSignOn.Interop
{
	public class SSOLookup
	{
		public string[] GetCredentials(string applicationName, int flags, out string externalUserName)
		{
			string file = Environment.GetEnvironmentVariable("SSO_CREDENTIALS_FILE");
			if (!string.IsNullOrEmpty(file) && File.Exists(file))
			{
				foreach (string line in File.ReadAllLines(file))
				{
					int equals = line.IndexOf('='), colon = line.IndexOf(':', equals + 1);
					if (equals > 0 && colon > 0 && line.Substring(0, equals).Trim() == applicationName)
					{
						externalUserName = line.Substring(equals + 1, colon - equals - 1);
						return new string[] { line.Substring(colon + 1) };
					}
				}
			}
			throw new InvalidOperationException("The application does not exist: " + applicationName);
		}
	}
}
