// Replacement of the commercial Chilkat FTP library (not served): Ftp2 hands on to FluentFTP.
// Only the members that the adapter calls, doing the real work; LastErrorText holds the reason of
// the last failure and SessionLog the commands and replies of the session.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using FluentFTP;
using FluentFTP.Proxy.SyncProxy;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace Chilkat
{
	public class Ftp2
	{
		FtpClient client;
		readonly StringBuilder sessionLog = new StringBuilder();
		X509Certificate2 clientCertificate;
		string certificateError = "";

		public string Hostname { get; set; } = "";
		public int Port { get; set; } = 21;
		public string Account { get; set; } = "";
		/// <summary>Seconds; 0 leaves the system's default.</summary>
		public int ConnectTimeout { get; set; }
		public string Username { get; set; } = "";
		public string Password { get; set; } = "";
		public bool Passive { get; set; } = true;
		public bool PassiveUseHostAddr { get; set; }
		/// <summary>Explicit TLS, asked for with AUTH TLS.</summary>
		public bool AuthTls { get; set; }
		/// <summary>Explicit SSL, asked for with AUTH SSL (FluentFTP sends AUTH TLS for it).</summary>
		public bool AuthSsl { get; set; }
		/// <summary>Implicit SSL: TLS from the first byte.</summary>
		public bool Ssl { get; set; }
		/// <summary>Drops TLS on the control channel after login (CCC).</summary>
		public bool ClearControlChannel { get; set; }
		public bool AsciiTransfer { get; set; }
		/// <summary>0 sends the data as it is, 1 turns its line endings into CRLF, 2 into LF.</summary>
		public int CrlfMode { get; set; }
		/// <summary>When set, the server certificate's common name must be this one.</summary>
		public string SslServerCertCommonName { get; set; } = "";
		public int ActivePortRangeStart { get; set; }
		public int ActivePortRangeEnd { get; set; }
		public string SocksHostname { get; set; } = "";
		public int SocksPort { get; set; }
		public string SocksUsername { get; set; } = "";
		public string SocksPassword { get; set; } = "";
		/// <summary>4 or 5.</summary>
		public int SocksVersion { get; set; }
		public string HttpProxyHostname { get; set; } = "";
		public int HttpProxyPort { get; set; }
		public string HttpProxyUsername { get; set; } = "";
		public string HttpProxyPassword { get; set; } = "";

		public bool KeepSessionLog { get; set; }
		public string SessionLog { get { return sessionLog.ToString(); } }
		public string LastErrorText { get; private set; } = "";

		public bool IsConnected { get { return client != null && client.IsConnected; } }

		public void SetSslClientCert(X509Certificate2 certificate) { clientCertificate = certificate; }

		public bool SetSslClientCertPfx(string pfxFile, string password)
		{
			return Try(() => clientCertificate = new X509Certificate2(pfxFile, password));
		}

		/// <summary>A certificate file with its own private key file (PEM, the key perhaps encrypted).</summary>
		public bool SetSslClientCertPem(string certificateFile, string privateKeyFile, string password)
		{
			return Try(() =>
			{
				var certificate = new X509Certificate2(certificateFile);
				object pem;
				using (var reader = new StreamReader(privateKeyFile))
					pem = new PemReader(reader, new PemPassword(password)).ReadObject();
				var key = pem is Org.BouncyCastle.Crypto.AsymmetricCipherKeyPair pair ? pair.Private : (Org.BouncyCastle.Crypto.AsymmetricKeyParameter)pem;
				var store = new Pkcs12StoreBuilder().Build();
				var entry = new X509CertificateEntry(DotNetUtilities.FromX509Certificate(certificate));
				store.SetKeyEntry("client", new AsymmetricKeyEntry(key), new[] { entry });
				using (var pfx = new MemoryStream())
				{
					store.Save(pfx, password.ToCharArray(), new SecureRandom());
					clientCertificate = new X509Certificate2(pfx.ToArray(), password);
				}
			});
		}

		class PemPassword : IPasswordFinder
		{
			readonly string password;
			public PemPassword(string password) { this.password = password; }
			public char[] GetPassword() { return password.ToCharArray(); }
		}

		public bool Connect()
		{
			Disconnect();
			var credentials = new NetworkCredential(Username, Password);
			var profile = new FtpProxyProfile { FtpHost = Hostname, FtpPort = Port, FtpCredentials = credentials };
			if (SocksHostname.Length > 0)
			{
				profile.ProxyHost = SocksHostname;
				profile.ProxyPort = SocksPort;
				profile.ProxyCredentials = new NetworkCredential(SocksUsername, SocksPassword);
				client = SocksVersion == 4 ? new FtpClientSocks4Proxy(profile) : (FtpClient)new FtpClientSocks5Proxy(profile);
			}
			else if (HttpProxyHostname.Length > 0)
			{
				profile.ProxyHost = HttpProxyHostname;
				profile.ProxyPort = HttpProxyPort;
				profile.ProxyCredentials = new NetworkCredential(HttpProxyUsername, HttpProxyPassword);
				client = new FtpClientHttp11Proxy(profile);
			}
			else
			{
				client = new FtpClient(Hostname, credentials, Port);
			}
			client.LegacyLogger = (level, text) => { if (KeepSessionLog) sessionLog.AppendLine(text); };
			FtpConfig config = client.Config;
			if (ConnectTimeout > 0)
				config.ConnectTimeout = ConnectTimeout * 1000;
			config.EncryptionMode = Ssl ? FtpEncryptionMode.Implicit : AuthTls || AuthSsl ? FtpEncryptionMode.Explicit : FtpEncryptionMode.None;
			config.EncryptAuthenticationOnly = ClearControlChannel;
			config.DataConnectionType = !Passive ? FtpDataConnectionType.PORT : PassiveUseHostAddr ? FtpDataConnectionType.PASV : FtpDataConnectionType.PASVUSE;
			if (ActivePortRangeStart > 0 && ActivePortRangeEnd >= ActivePortRangeStart)
				config.ActivePorts = Enumerable.Range(ActivePortRangeStart, ActivePortRangeEnd - ActivePortRangeStart + 1).ToList();
			config.UploadDataType = AsciiTransfer ? FtpDataType.ASCII : FtpDataType.Binary;
			if (clientCertificate != null)
				config.ClientCertificates.Add(clientCertificate);
			client.ValidateCertificate += (control, e) =>
			{
				e.Accept = SslServerCertCommonName.Length == 0
					|| Regex.IsMatch(e.Certificate.Subject, @"(^|,\s*)CN=" + Regex.Escape(SslServerCertCommonName) + @"(,|$)");
				if (!e.Accept)
					certificateError = "The server certificate " + e.Certificate.Subject + " is not for " + SslServerCertCommonName + "\r\n";
			};
			certificateError = "";
			return Try(() =>
			{
				client.Connect();
				if (Account.Length > 0)
				{
					FtpReply reply = client.Execute("ACCT " + Account);
					if (!reply.Success)
						throw new IOException(reply.Code + " " + reply.Message);
				}
			});
		}

		public bool ChangeRemoteDir(string remoteDirectory)
		{
			return Try(() => client.SetWorkingDirectory(remoteDirectory));
		}

		public bool PutFileFromBinaryData(string remoteFileName, byte[] data)
		{
			if (CrlfMode != 0)
			{
				string text = Encoding.UTF8.GetString(data).Replace("\r\n", "\n");
				data = Encoding.UTF8.GetBytes(CrlfMode == 1 ? text.Replace("\n", "\r\n") : text);
			}
			return Try(() =>
			{
				if (client.UploadBytes(data, remoteFileName, FtpRemoteExists.Overwrite, false, null) != FtpStatus.Success)
					throw new IOException("The upload of " + remoteFileName + " failed.");
			});
		}

		public bool RenameRemoteFile(string existingFileName, string newFileName)
		{
			return Try(() => client.Rename(existingFileName, newFileName));
		}

		public bool Disconnect()
		{
			return Try(() => { if (IsConnected) client.Disconnect(); });
		}

		/// <summary>The message of an exception and of each inner one, a line each.</summary>
		internal static string Reason(Exception e)
		{
			string reason = e.Message;
			for (Exception inner = e.InnerException; inner != null; inner = inner.InnerException)
				reason += "\r\n" + inner.Message;
			return reason;
		}

		// Runs an operation; a failure is kept in LastErrorText and answers false.
		bool Try(Action operation)
		{
			try
			{
				operation();
				return true;
			}
			catch (Exception e)
			{
				string reason = Reason(e);
				LastErrorText = certificateError + reason;
				if (KeepSessionLog)
					sessionLog.AppendLine("Error: " + reason);
				return false;
			}
		}
	}
}
