// Replacement of the commercial Chilkat SFTP library (not served): SFtp hands on to SSH.NET.
// Only the members that the adapter calls, doing the real work; LastErrorText holds the reason of
// the last failure and SessionLog the steps of the session with their outcome.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Renci.SshNet;

namespace Chilkat
{
	public class SFtp
	{
		SftpClient client;
		string hostname;
		int port;
		readonly Dictionary<string, Stream> handles = new Dictionary<string, Stream>();
		readonly StringBuilder sessionLog = new StringBuilder();

		/// <summary>Milliseconds; 0 leaves SSH.NET's default.</summary>
		public int ConnectTimeoutMs { get; set; }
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
		/// <summary>Only Basic is offered by SSH.NET's HTTP proxy.</summary>
		public string HttpProxyAuthMethod { get; set; } = "";

		public bool KeepSessionLog { get; set; }
		public string SessionLog { get { return sessionLog.ToString(); } }
		public string LastErrorText { get; private set; } = "";

		/// <summary>Keeps the server's address; the connection is made when authenticating.</summary>
		public bool Connect(string hostname, int port)
		{
			this.hostname = hostname;
			this.port = port;
			Log("Connect " + hostname + ":" + port);
			return true;
		}

		public bool AuthenticatePw(string username, string password)
		{
			return Authenticate(username, new PasswordAuthenticationMethod(username, password));
		}

		public bool AuthenticatePk(string username, string privateKeyFile, string passphrase)
		{
			PrivateKeyFile key = null;
			if (!Try("Load private key " + privateKeyFile, () => key = string.IsNullOrEmpty(passphrase) ? new PrivateKeyFile(privateKeyFile) : new PrivateKeyFile(privateKeyFile, passphrase)))
				return false;
			return Authenticate(username, new PrivateKeyAuthenticationMethod(username, key));
		}

		bool Authenticate(string username, AuthenticationMethod method)
		{
			return Try("Authenticate " + username, () =>
			{
				ProxyTypes proxyType = SocksHostname.Length > 0 ? (SocksVersion == 4 ? ProxyTypes.Socks4 : ProxyTypes.Socks5)
					: HttpProxyHostname.Length > 0 ? ProxyTypes.Http : ProxyTypes.None;
				var info = proxyType == ProxyTypes.None ? new ConnectionInfo(hostname, port, username, method)
					: proxyType == ProxyTypes.Http ? new ConnectionInfo(hostname, port, username, proxyType, HttpProxyHostname, HttpProxyPort, HttpProxyUsername, HttpProxyPassword, method)
					: new ConnectionInfo(hostname, port, username, proxyType, SocksHostname, SocksPort, SocksUsername, SocksPassword, method);
				if (ConnectTimeoutMs > 0)
					info.Timeout = TimeSpan.FromMilliseconds(ConnectTimeoutMs);
				client?.Dispose();
				client = new SftpClient(info);
				client.Connect();
			});
		}

		public bool InitializeSftp()
		{
			return client != null && client.IsConnected;
		}

		/// <summary>The absolute form of a path; relative paths start at the home directory.</summary>
		public string RealPath(string originalPath, string composePath)
		{
			string home = client.WorkingDirectory;
			string path = originalPath.TrimEnd('/');
			return path.StartsWith("/") ? path : path == "." || path.Length == 0 ? home : home.TrimEnd('/') + "/" + path.TrimStart('.', '/');
		}

		/// <summary>Opens a remote file and answers its handle, or null (the reason in LastErrorText).</summary>
		/// <param name="access">readOnly, writeOnly or readWrite</param>
		/// <param name="createDisposition">createTruncate, createNew, openOrCreate, openExisting, truncateExisting
		/// or appendOrCreate; flags after a comma have no SFTP version 3 form and are left out.</param>
		public string OpenFile(string remotePath, string access, string createDisposition)
		{
			string handle = null;
			Try("OpenFile " + remotePath + " " + access + " " + createDisposition, () =>
			{
				FileAccess fileAccess;
				switch (access)
				{
					case "readOnly": fileAccess = FileAccess.Read; break;
					case "writeOnly": fileAccess = FileAccess.Write; break;
					case "readWrite": fileAccess = FileAccess.ReadWrite; break;
					default: throw new ArgumentException("Unknown access: " + access);
				}
				FileMode mode;
				switch (createDisposition.Split(',')[0].Trim())
				{
					case "createTruncate": mode = FileMode.Create; break;
					case "createNew": mode = FileMode.CreateNew; break;
					case "openOrCreate": mode = FileMode.OpenOrCreate; break;
					case "openExisting": mode = FileMode.Open; break;
					case "truncateExisting": mode = FileMode.Truncate; break;
					case "appendOrCreate": mode = FileMode.Append; break;
					default: throw new ArgumentException("Unknown create disposition: " + createDisposition);
				}
				Stream stream = client.Open(remotePath, mode, fileAccess);
				handle = Guid.NewGuid().ToString("N");
				handles[handle] = stream;
			});
			return handle;
		}

		public bool WriteFileBytes(string handle, byte[] data)
		{
			if (handle == null || !handles.ContainsKey(handle))
			{
				if (handle != null) LastErrorText = "No such handle: " + handle;
				return false;
			}
			return Try("WriteFileBytes " + data.Length + " bytes", () => handles[handle].Write(data, 0, data.Length));
		}

		public bool CloseHandle(string handle)
		{
			Stream stream;
			if (handle == null || !handles.TryGetValue(handle, out stream))
				return false;
			handles.Remove(handle);
			return Try("CloseHandle", () => stream.Dispose());
		}

		public bool RenameFileOrDir(string oldPath, string newPath)
		{
			return Try("RenameFileOrDir " + oldPath + " " + newPath, () => client.RenameFile(oldPath, newPath));
		}

		public void Disconnect()
		{
			if (client == null)
				return;
			foreach (Stream stream in handles.Values)
				Try("CloseHandle", () => stream.Dispose());
			handles.Clear();
			if (client.IsConnected)
				Try("Disconnect", () => client.Disconnect());
			client.Dispose();
			client = null;
		}

		void Log(string text)
		{
			if (KeepSessionLog)
				sessionLog.AppendLine(text);
		}

		// Runs a step; a failure is kept in LastErrorText and answers false.
		bool Try(string step, Action operation)
		{
			try
			{
				operation();
				Log(step + ": OK");
				return true;
			}
			catch (Exception e)
			{
				LastErrorText = step + ": " + Ftp2.Reason(e);
				Log(LastErrorText);
				return false;
			}
		}
	}
}
