using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Chilkat;
using Microsoft.EnterpriseSingleSignOn.Interop;

namespace FTP_FTPS_SFTP_Common_Utilities
{
	/// <summary>
	/// Connection, folder and tracing helpers shared by the FTP, FTPS and SFTP send paths.
	/// </summary>
	public class FTP_FTPS_SFTP_Common
	{
		/// <summary>
		/// Writes text to the adapter's trace: "None" or empty traces nothing, "File" appends a
		/// time-stamped entry to tracePathAndFileName, "EventLog" writes an event log entry.
		/// </summary>
		public static void TraceFTP(string traceMode, string tracePathAndFileName, string text, EventLogEntryType entryType)
		{
			if (Is(traceMode, "File"))
			{
				File.AppendAllText(tracePathAndFileName,
					DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + entryType + ": " + text + Environment.NewLine);
			}
			else if (Is(traceMode, "EventLog"))
			{
				EventLog.WriteEntry("FTP_FTPS_SFTP Adapter", text, entryType);
			}
		}

		/// <summary>
		/// A folder that a file name can follow directly: empty stays empty, otherwise it ends in
		/// one "/".
		/// </summary>
		public static string CleanedUpFTPFolderName(string folder, string ftpType)
		{
			if (string.IsNullOrEmpty(folder))
				return string.Empty;
			return folder.Replace('\\', '/').TrimEnd('/') + "/";
		}

		/// <summary>
		/// Sets up and opens an FTP or FTPS session. A failed connection answers false, with the
		/// reason in ftp.LastErrorText; it is traced either way.
		/// </summary>
		public static bool ConnectToFtp(Ftp2 ftp, string traceMode, string tracePathAndFileName,
			string hostname, string account, int port, int connectTimeout,
			string username, string password, string remoteDirectory,
			string ftpMode, string authenticationMode, string logFTPSession, string usePassiveHostAddress,
			string transferMode, string crlfMode,
			string clientCertificate, string clientCertificatePassword, string clientCertificateSubject,
			string privateKeyFile, string privateKeyFilePassword,
			string proxyMode, string proxyHostName, int proxyPort, string proxyUserName, string proxyPassword,
			string tumbleweedCertificateCommonName, string inovisVANFTP_SSL,
			string unused1, string unused2, string unused3, string unused4, string unused5,
			string socksVersion, int activePortStartRange, int activePortEndRange, string clearControlChannel, string ssoAffiliate)
		{
			try
			{
				ReadSSOCredentials(ssoAffiliate, ref username, ref password);
				ftp.Hostname = hostname;
				ftp.Port = port;
				ftp.Account = account ?? "";
				ftp.ConnectTimeout = connectTimeout;
				ftp.Username = username;
				ftp.Password = password;
				ftp.KeepSessionLog = KeepsSessionLog(logFTPSession);
				ftp.Passive = !Is(ftpMode, "Active");
				ftp.PassiveUseHostAddr = Is(usePassiveHostAddress, "Yes");
				ftp.AuthTls = Is(authenticationMode, "Explicit TLS");
				ftp.AuthSsl = Is(authenticationMode, "Explicit SSL");
				ftp.Ssl = Is(authenticationMode, "Implicit SSL");
				ftp.ClearControlChannel = Is(clearControlChannel, "Yes");
				ftp.AsciiTransfer = Is(transferMode, "ASCII");
				ftp.CrlfMode = Is(crlfMode, "CRLF") ? 1 : Is(crlfMode, "LF") ? 2 : 0;
				ftp.SslServerCertCommonName = tumbleweedCertificateCommonName ?? "";
				ftp.ActivePortRangeStart = activePortStartRange;
				ftp.ActivePortRangeEnd = activePortEndRange;

				bool certificateSet = true;
				if (!string.IsNullOrEmpty(clientCertificate) && !string.IsNullOrEmpty(privateKeyFile))
					certificateSet = ftp.SetSslClientCertPem(clientCertificate, privateKeyFile, privateKeyFilePassword ?? "");
				else if (!string.IsNullOrEmpty(clientCertificate))
					certificateSet = ftp.SetSslClientCertPfx(clientCertificate, clientCertificatePassword ?? "");
				else if (!string.IsNullOrEmpty(clientCertificateSubject))
					ftp.SetSslClientCert(FindCertificate(clientCertificateSubject));

				if (Is(proxyMode, "SOCKS"))
				{
					ftp.SocksHostname = proxyHostName;
					ftp.SocksPort = proxyPort;
					ftp.SocksUsername = proxyUserName ?? "";
					ftp.SocksPassword = proxyPassword ?? "";
					ftp.SocksVersion = socksVersion == "4" ? 4 : 5;
				}
				else if (Is(proxyMode, "HTTP"))
				{
					ftp.HttpProxyHostname = proxyHostName;
					ftp.HttpProxyPort = proxyPort;
					ftp.HttpProxyUsername = proxyUserName ?? "";
					ftp.HttpProxyPassword = proxyPassword ?? "";
				}

				bool connected = certificateSet && ftp.Connect();
				return TraceConnection(traceMode, tracePathAndFileName, connected, hostname, port, remoteDirectory, ftp.LastErrorText);
			}
			catch (Exception ex)
			{
				TraceFTP(traceMode, tracePathAndFileName, "Unable to connect to server: " + hostname + "\r\n" + ex.Message, EventLogEntryType.Error);
				return false;
			}
		}

		/// <summary>
		/// Opens and authenticates an SFTP session, with the private key file when one is given,
		/// else with the password. A failure answers false, with the reason in sftp.LastErrorText.
		/// </summary>
		public static bool ConnectToSFTP(SFtp sftp, string traceMode, string tracePathAndFileName,
			string hostname, int port, int connectTimeout,
			string username, string password,
			string logFTPSession, string remoteDirectory,
			string sshPrivateKeyPathAndFileName, string sshPrivateKeyPassphrase,
			string httpProxyAuthMethod, string proxyHostName, int proxyPort, string proxyUserName, string proxyPassword,
			string socksVersion, string ssoAffiliate)
		{
			try
			{
				ReadSSOCredentials(ssoAffiliate, ref username, ref password);
				sftp.ConnectTimeoutMs = connectTimeout * 1000;
				sftp.KeepSessionLog = KeepsSessionLog(logFTPSession);
				if (!string.IsNullOrEmpty(proxyHostName))
				{
					if (socksVersion == "4" || socksVersion == "5")
					{
						sftp.SocksHostname = proxyHostName;
						sftp.SocksPort = proxyPort;
						sftp.SocksUsername = proxyUserName ?? "";
						sftp.SocksPassword = proxyPassword ?? "";
						sftp.SocksVersion = int.Parse(socksVersion);
					}
					else
					{
						sftp.HttpProxyHostname = proxyHostName;
						sftp.HttpProxyPort = proxyPort;
						sftp.HttpProxyUsername = proxyUserName ?? "";
						sftp.HttpProxyPassword = proxyPassword ?? "";
						sftp.HttpProxyAuthMethod = httpProxyAuthMethod ?? "";
					}
				}

				bool connected = sftp.Connect(hostname, port)
					&& (string.IsNullOrEmpty(sshPrivateKeyPathAndFileName)
						? sftp.AuthenticatePw(username, password)
						: sftp.AuthenticatePk(username, sshPrivateKeyPathAndFileName, sshPrivateKeyPassphrase));
				return TraceConnection(traceMode, tracePathAndFileName, connected, hostname, port, remoteDirectory, sftp.LastErrorText);
			}
			catch (Exception ex)
			{
				TraceFTP(traceMode, tracePathAndFileName, "Unable to connect to server: " + hostname + "\r\n" + ex.Message, EventLogEntryType.Error);
				return false;
			}
		}

		static bool TraceConnection(string traceMode, string tracePathAndFileName, bool connected, string hostname, int port,
			string remoteDirectory, string lastErrorText)
		{
			TraceFTP(traceMode, tracePathAndFileName, connected
				? "Connected to server: " + hostname + ":" + port + ", remote directory: " + remoteDirectory
				: "Unable to connect to server: " + hostname + ":" + port + "\r\n" + lastErrorText,
				connected ? EventLogEntryType.Information : EventLogEntryType.Error);
			return connected;
		}

		// When an SSO affiliate application is named, its credentials replace the configured ones.
		static void ReadSSOCredentials(string ssoAffiliate, ref string username, ref string password)
		{
			if (string.IsNullOrEmpty(ssoAffiliate))
				return;
			string[] passwords = new SSOLookup().GetCredentials(ssoAffiliate, 0, out username);
			password = passwords[0];
		}

		static X509Certificate2 FindCertificate(string subject)
		{
			X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
			store.Open(OpenFlags.ReadOnly);
			try
			{
				X509Certificate2Collection found = store.Certificates.Find(X509FindType.FindBySubjectName, subject, false);
				if (found.Count == 0)
					throw new InvalidOperationException("No client certificate in the current user's store for " + subject);
				return found[0];
			}
			finally
			{
				store.Close();
			}
		}

		static bool KeepsSessionLog(string logFTPSession)
		{
			return !string.IsNullOrEmpty(logFTPSession) && !Is(logFTPSession, "None");
		}

		static bool Is(string value, string expected)
		{
			return string.Equals(value, expected, StringComparison.OrdinalIgnoreCase);
		}
	}
}
