/*
 * Holds the per-destination settings for a send adapter that transfers files over FTP, FTPS or
 * SFTP, and exposes each setting as a read-only property. When the message context carries an
 * adapter configuration XML string, the instance is filled from that document. Otherwise it is
 * filled from individual context properties in a fixed namespace, and each of those has a required
 * flag or a fallback value. A second constructor only stores a destination URI and strips the
 * dynamic-send protocol alias from it. Static helpers expand file-name macros in a destination
 * string and map a numeric copy-mode setting to a FileMode.
 */
using System;
using System.Xml;
using System.IO;
using Microsoft.BizTalk.Message.Interop;
using BTS = Microsoft.BizTalk.GlobalPropertySchemas;
using Microsoft.XLANGs.BaseTypes;
using Microsoft.Samples.BizTalk.Adapter.Common;

namespace EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPTransmitter
{

	/// <summary>
	/// Settings bag for one transmit operation; the public read methods overwrite every location
	/// field, so the values reflect whichever read method ran last.
	/// </summary>
	public class FTP_FTPS_SFTPTransmitProperties : ConfigProperties
	{

		// Protocol name (schema) to use for all FTP/FTPS/SFTP URIs used as destinations
	  private static string protocolAlias = "FTP_FTPS_SFTP://";
	  // Max number of files to transmit in a batch if the adapter is used a request-response port
	  private static int batchSize = 50;

		#region MessageProperty Definitions
		private static PropertyBase isSolicitResponseProp = new BTS.IsSolicitResponse();
		#endregion

		#region BizTalk Publicly Exposed
		/// <summary>
		/// Set only by the string constructor; an instance built from a message leaves this null,
		/// because this private field is assigned nowhere else.
		/// </summary>
		private string uri;
		#endregion

		#region Local storage
		/// <summary>
		/// Each field below is assigned by both ReadLocationConfigurationFromAdapterConfig and
		/// ReadLocationConfigurationFromMessage, but the XML element names and context property
		/// names do not always match (for example SSH_Private_Key_Path_and_FileName versus
		/// SshPrivateKeyPathAndFileName).
		/// </summary>
		private string ftpType;
		private int port;
		private int connecttimeout;
		private string hostname;
		private string account;
		private string username;
		private string password;
		private string ftpmode;
		private string logFTPSession;
		private string tempRemoteDirectory;
		private string remoteDirectory;
		private string remoteFileName;
		private string authenticationMode;
		private string fTPTraceMode;
		private string fTPTracePathAndFileName;
		private string usePassiveHostAddress;
		private string transferMode;
		private string cRLFMode;
		private string clientCertificate;
		private string clientCertificatePassword;
		private string clientCertificateSubject;
		private string privateKeyFile;
		private string privateKeyFilePassword;
		private string proxyMode;
		private string proxyHostName;
		private int proxyPort;
		private string proxyUserName;
		private string proxyPassword;
		private string httpProxyAuthMethod;
		private string tumbleweedCertificateCommonName;
		private string inovisVANFTP_SSL;
		private string sOCKSVersion;
		/// <summary>
		/// Through the message-context path, both ends of the active port range fall back to 0 when
		/// the property is absent.
		/// </summary>
		private int activePortStartRange;
		private int activePortEndRange;
		private string clearControlChannel;
		private string sshPrivateKeyPathAndFileName;
		private string sshPrivateKeyPassphrase;
		private string sshFileAccess;
		private string sshCreateDisposition;
		private string sshCreateDispositionAdditional;
		private string ssoAffiliate;
		#endregion

		/// <summary>
		/// Chooses the configuration source: the XML in the context property AdapterConfig wins,
		/// and individual context properties are used only when that property is missing.
		/// </summary>
		public FTP_FTPS_SFTPTransmitProperties(IBaseMessage message, string propertyNamespace) 
		{
			XmlDocument optionDOM=null;
			// The cast to string means a non-string value stored under AdapterConfig throws
			// InvalidCastException here rather than falling through to the else branch.
			if(null!=(string)message.Context.Read("AdapterConfig", propertyNamespace)) 
			{
				optionDOM = new XmlDocument();
				// The property is read a second time rather than reused from the check above;
				// LoadXml throws XmlException if the string is not well-formed XML, so
				// construction fails on a malformed configuration.
				optionDOM.LoadXml((string)message.Context.Read("AdapterConfig", propertyNamespace));
				ReadLocationConfigurationFromAdapterConfig( optionDOM );
			} 
			else 
			{
				// On this path any required property that is missing raises NoSuchProperty from
				// Extract, so construction fails instead of leaving an empty host or file name.
				ReadLocationConfigurationFromMessage( message.Context );
			}
		}

		/// <summary>
		/// This constructor simply stores the URI passed in and strips the protocol alias from it
		/// </summary>
		public FTP_FTPS_SFTPTransmitProperties(string uri) 
		{
			// Only the URI is set here; every other setting keeps its default (null or 0) until a
			// read method is called.
			this.uri = uri;
			// Requires a non-null uri, since UpdateUriForDynamicSend calls StartsWith on it and
			// would throw NullReferenceException.
			UpdateUriForDynamicSend();
		}

    /// <summary>
    /// If message stream is >0, then we need to handle multiple message from the incoming stream
    /// Return the max number of msg to handle in a batch
    /// </summary>
    public static int BatchSize
    {
        // Fixed at 50 and not settable, because the backing static field is written nowhere in
        // this class.
        get { return batchSize; }
    }

		#region get properties -------------------
		public string FTPType
		{
			get { return ftpType; }
		}

	  public string Uri
	  {
	    // Holds the alias-stripped URI for string-constructed instances and null for
	    // message-constructed ones.
	    get { return uri; }
	  }

		public string HostName
		{
			get { return hostname; }
		}

		public string Account
		{
			get { return account; }
		}

		public int Port
		{
			get { return port; }
		}

		public int ConnectTimeout
		{
			get { return connecttimeout; }
		}

		public string Username
		{
			get { return username; }
		}

		public string Password
		{
			get { return password; }
		}

		public string FTPMode
		{
			get { return ftpmode; }
		}

		public string LogFTPSession
		{
			get { return logFTPSession; }
		}

		public string RemoteDirectory
		{
			get { return remoteDirectory; }
		}

		public string TempRemoteDirectory
		{
			get { return tempRemoteDirectory; }
		}

		public string RemoteFileName
		{
			get { return remoteFileName; }
		}

		public string AuthenticationMode
		{
			get { return authenticationMode; }
		}

		public string FTPTraceMode
		{
			get{ return fTPTraceMode; }
		}

		public string FTPTracePathAndFileName
		{
			get{ return fTPTracePathAndFileName; }
		}

		public string UsePassiveHostAddress
		{
			get{ return usePassiveHostAddress; }
		}

		public string TransferMode
		{
			get{ return transferMode; }
		}

		public string CRLFMode
		{
			get{ return cRLFMode; }
		}

		public string ClientCertificate
		{
			get{ return clientCertificate; }
		}

		public string ClientCertificatePassword
		{
			get{ return clientCertificatePassword; }
		}

		public string ClientCertificateSubject
		{
			get{ return clientCertificateSubject; }
		}
		public string PrivateKeyFile
		{
			get{ return privateKeyFile; }
		}

		public string PrivateKeyFilePassword
		{
			get{ return privateKeyFilePassword; }
		}

		public string ProxyMode
		{
			get{ return proxyMode; }
		}

		public string ProxyHostName
		{
			get{ return proxyHostName; }
		}

		public int ProxyPort
		{
			get{ return proxyPort; }
		}

		public string ProxyUserName
		{
			get{ return proxyUserName; }
		}

		public string ProxyPassword
		{
			get{ return proxyPassword; }
		}

		public string HttpProxyAuthMethod
		{
			get{ return httpProxyAuthMethod; }
		}

		public string TumbleweedCertificateCommonName
		{
			get{ return tumbleweedCertificateCommonName; }
		}

		public string InovisVANFTP_SSL
		{
			get{ return inovisVANFTP_SSL; }
		}

		public string SOCKSVersion
		{
			get{ return sOCKSVersion; }
		}

		public int ActivePortStartRange
		{
			get{ return activePortStartRange; }
		}

		public int ActivePortEndRange
		{
			get{ return activePortEndRange; }
		}

		public string ClearControlChannel
		{
			get{ return clearControlChannel; }
		}

		public string SSHPrivateKeyPathAndFileName
		{
			get{ return sshPrivateKeyPathAndFileName; }
		}

		public string SSHPrivateKeyPassphrase
		{
			get{ return sshPrivateKeyPassphrase; }
		}

		public string SSHFileAccess
		{
			get{ return sshFileAccess; }
		}

		public string SSHCreateDisposition
		{
			get{ return sshCreateDisposition; }
		}

		public string SSHCreateDispositionAdditional
		{
			get{ return sshCreateDispositionAdditional; }
		}
		public string SSOAffiliate
		{
			get{ return ssoAffiliate; }
		}
		#endregion

		
		/// <summary>
		/// Handler configuration is not used by the transmitter.
		/// </summary>
		/// <param name="configDOM">
		/// Adapter configuration
		/// </param>
		public static void TransmitHandlerConfiguration(XmlDocument configDOM) 
		{
			// No op

		}

		/// <summary>
		/// Reads the Runtime properties (being passed by the Engine) and assigns values to the members.
		/// </summary>
		/// <param name="configDOM">
		/// Adapter configuration
		/// </param>	
		public void ReadLocationConfigurationFromAdapterConfig(XmlDocument configDOM) 
		{
			// FTP_Type, Hostname and RemoteFileName go through the base Extract helper, while the
			// optional text settings use IfExistsExtract with an empty-string default; how a
			// missing node is handled is decided by those base helpers.
			ftpType = Extract(configDOM, "/Config/FTP_Type", String.Empty);
			hostname = Extract(configDOM, "/Config/Hostname", String.Empty); 
			account = IfExistsExtract(configDOM, "/Config/Account", String.Empty);
			// The integer settings (Port, ConnectTimeout, ProxyPort and the active port range) use
			// ExtractInt, which takes no default argument here.
			port = ExtractInt(configDOM, "/Config/Port");	
			connecttimeout = ExtractInt(configDOM, "/Config/ConnectTimeout");
			username = IfExistsExtract(configDOM, "/Config/Username", String.Empty);
			password = IfExistsExtract(configDOM, "/Config/Password", String.Empty);
			ftpmode = IfExistsExtract(configDOM, "/Config/FTPMode", String.Empty);
			logFTPSession = IfExistsExtract(configDOM, "/Config/LogFTPSession", String.Empty);
			remoteDirectory = IfExistsExtract(configDOM, "/Config/RemoteDirectory", String.Empty);
			tempRemoteDirectory = IfExistsExtract(configDOM, "/Config/TempRemoteDirectory", String.Empty);
			remoteFileName = Extract(configDOM, "/Config/RemoteFileName", String.Empty);
			authenticationMode = IfExistsExtract(configDOM, "/Config/AuthenticationMode", String.Empty);
			fTPTraceMode = IfExistsExtract(configDOM, "/Config/FTPTraceMode", String.Empty);
			fTPTracePathAndFileName = IfExistsExtract(configDOM, "/Config/FTPTracePathAndFileName", String.Empty);
			usePassiveHostAddress = IfExistsExtract(configDOM, "/Config/UsePassiveHostAddress", String.Empty);
			transferMode = IfExistsExtract(configDOM, "/Config/TransferMode", String.Empty);
			cRLFMode = IfExistsExtract(configDOM, "/Config/CRLFMode", String.Empty);
			clientCertificate = IfExistsExtract(configDOM, "/Config/ClientCertificate", String.Empty);
			clientCertificatePassword = IfExistsExtract(configDOM, "/Config/ClientCertificatePassword", String.Empty);
			clientCertificateSubject = IfExistsExtract(configDOM, "/Config/ClientCertificateSubject", String.Empty);
			privateKeyFile = IfExistsExtract(configDOM, "/Config/PrivateKeyFile", String.Empty);
			privateKeyFilePassword = IfExistsExtract(configDOM, "/Config/PrivateKeyFilePassword", String.Empty);
			proxyMode = IfExistsExtract(configDOM, "/Config/ProxyMode", String.Empty);
			proxyHostName = IfExistsExtract(configDOM, "/Config/ProxyHostName", String.Empty);
			proxyPort = ExtractInt(configDOM, "/Config/ProxyPort");
			proxyUserName = IfExistsExtract(configDOM, "/Config/ProxyUserName", String.Empty);
			proxyPassword = IfExistsExtract(configDOM, "/Config/ProxyPassword", String.Empty);
			httpProxyAuthMethod = IfExistsExtract(configDOM, "/Config/HttpProxyAuthMethod", String.Empty);
			tumbleweedCertificateCommonName = IfExistsExtract(configDOM, "/Config/TumbleweedCertificateCommonName", String.Empty);
			inovisVANFTP_SSL = IfExistsExtract(configDOM, "/Config/InovisVANFTP_SSL", String.Empty);
			sOCKSVersion = IfExistsExtract(configDOM, "/Config/SOCKSVersion", String.Empty);
			activePortStartRange = ExtractInt(configDOM, "/Config/ActivePortStartRange");
			activePortEndRange = ExtractInt(configDOM, "/Config/ActivePortEndRange");
			clearControlChannel = IfExistsExtract(configDOM, "/Config/ClearControlChannel", String.Empty);
			// The element names for the SSH key settings use underscores, unlike the
			// message-context names read in ReadLocationConfigurationFromMessage.
			sshPrivateKeyPathAndFileName = IfExistsExtract(configDOM, "/Config/SSH_Private_Key_Path_and_FileName", String.Empty);
			sshPrivateKeyPassphrase = IfExistsExtract(configDOM, "/Config/SSH_Private_Key_Passphrase", String.Empty);
			sshFileAccess = IfExistsExtract(configDOM, "/Config/SSHFileAccess", String.Empty);
			sshCreateDisposition = IfExistsExtract(configDOM, "/Config/SSH_CreateDisposition", String.Empty);
			sshCreateDispositionAdditional = IfExistsExtract(configDOM, "/Config/SSH_CreateDispositionAdditional", String.Empty);
			ssoAffiliate = IfExistsExtract(configDOM, "/Config/SSOAffiliate", String.Empty);

		}

		/// <summary>
		/// Reads each setting from the message context through the private Extract helper, which
		/// returns the given fallback for an optional missing property and throws NoSuchProperty
		/// for a required missing one.
		/// </summary>
		public void ReadLocationConfigurationFromMessage(IBaseMessageContext context)
		{
			string propNS = "http://tempuri.org/XMLSchema.xsd";
			// The required properties on this path are FTPType, Hostname, Port, Username, Password
			// and RemoteFileName; all the others have a fallback.
			ftpType = (string) Extract(context, "FTPType", propNS, String.Empty, true);
			hostname = (string) Extract(context, "Hostname", propNS, String.Empty, true);
			account = (string) Extract(context, "Account", propNS, String.Empty, false);
			// Required even though a fallback of 21 is passed, because with isRequired true the
			// fallback is never returned; the (int) cast throws InvalidCastException if the
			// context holds a value of another type.
			port = (int) Extract(context, "Port", propNS, 21, true);
			// With ConnectTimeout absent, Extract returns the boxed fallback 5, which unboxes
			// cleanly because it is an int.
			connecttimeout = (int) Extract(context, "ConnectTimeout", propNS, 5, false);
			username = (string) Extract(context, "Username", propNS, String.Empty, true);
			password = (string) Extract(context, "Password", propNS, String.Empty, true);
			// The text fallbacks here ("Passive", "None", "No", "Binary", "No Alteration", "No
			// Proxy") differ from the XML path, where missing optional values become empty
			// strings.
			ftpmode = (string) Extract(context, "FTPMode", propNS, "Passive", false);
			logFTPSession = (string) Extract(context, "LogFTPSession", propNS, "None", false);
			remoteDirectory = (string) Extract(context, "RemoteDirectory", propNS, String.Empty, false);
			tempRemoteDirectory = (string) Extract(context, "TempRemoteDirectory", propNS, String.Empty, false);
			remoteFileName = (string) Extract(context, "RemoteFileName", propNS, String.Empty, true);
			authenticationMode = (string) Extract(context, "AuthenticationMode", propNS, "None", false);
			fTPTraceMode = (string) Extract(context, "FTPTraceMode", propNS, "None", false);
			fTPTracePathAndFileName = (string) Extract(context, "FTPTracePathAndFileName", propNS, String.Empty, false);
			usePassiveHostAddress = (string) Extract(context, "UsePassiveHostAddress", propNS, "No", false);
			transferMode = (string) Extract(context, "TransferMode", propNS, "Binary", false);
			cRLFMode = (string) Extract(context, "CRLFMode", propNS, "No Alteration", false);
			clientCertificate = (string) Extract(context, "ClientCertificate", propNS, String.Empty, false);
			clientCertificatePassword = (string) Extract(context, "ClientCertificatePassword", propNS, String.Empty, false);
			clientCertificateSubject = (string) Extract(context, "ClientCertificateSubject", propNS, String.Empty, false);
			privateKeyFile = (string) Extract(context, "PrivateKeyFile", propNS, String.Empty, false);
			privateKeyFilePassword = (string) Extract(context, "PrivateKeyFilePassword", propNS, String.Empty, false);
			proxyMode = (string) Extract(context, "ProxyMode", propNS, "No Proxy", false);
			proxyHostName = (string) Extract(context, "ProxyHostName", propNS, String.Empty, false);
			// ProxyPort is optional and falls back to 21 here, while the main Port is required.
			proxyPort = (int) Extract(context, "ProxyPort", propNS, 21, false);
			proxyUserName = (string) Extract(context, "ProxyUserName", propNS, String.Empty, false);
			proxyPassword = (string) Extract(context, "ProxyPassword", propNS, String.Empty, false);
			httpProxyAuthMethod = (string) Extract(context, "HttpProxyAuthMethod", propNS, String.Empty, false);
			tumbleweedCertificateCommonName = (string) Extract(context, "TumbleweedCertificateCommonName", propNS, String.Empty, false);
			inovisVANFTP_SSL = (string) Extract(context, "InovisVANFTP_SSL", propNS, String.Empty, false);
			sOCKSVersion = (string) Extract(context, "SOCKSVersion", propNS, "None", false);
			activePortStartRange = (int) Extract(context, "ActivePortStartRange", propNS, 0, false);
			activePortEndRange = (int) Extract(context, "ActivePortEndRange", propNS, 0, false);
			clearControlChannel = (string) Extract(context, "ClearControlChannel", propNS, String.Empty, false);
			sshPrivateKeyPathAndFileName = (string) Extract(context, "SshPrivateKeyPathAndFileName", propNS, String.Empty, false);
			sshPrivateKeyPassphrase = (string) Extract(context, "SshPrivateKeyPassphrase", propNS, String.Empty, false);
			sshFileAccess = (string) Extract(context, "SSHFileAccess", propNS, String.Empty, false);
			sshCreateDisposition = (string) Extract(context, "SSH_CreateDisposition", propNS, String.Empty, false);
			sshCreateDispositionAdditional = (string) Extract(context, "SSH_CreateDispositionAdditional", propNS, String.Empty, false);
			ssoAffiliate = (string) Extract(context, "SSOAffiliate", propNS, String.Empty, false);
		}

        /// <summary>
        /// If using the adapter as a dynamic send port strip off the Protocol Alias and '://' from the Uri
        /// </summary>
        public void UpdateUriForDynamicSend()
        {
            if (uri.StartsWith(protocolAlias, StringComparison.OrdinalIgnoreCase))
            {
                uri = uri.Substring(protocolAlias.Length);
            }
        }

        #region Helper methods
        /// <summary>
        /// Extract a File I/O Mode from the configuration
        /// </summary>
        /// <param name="configDOM">Configuration document</param>
        /// <returns>The File I/O Mode, File Mode Create as default</returns>
        public static FileMode ExtractFileMode(XmlDocument configDOM) 
		{
			// Create is the result for a missing setting, an empty string and any value other than
			// "0", "1" or "2".
			FileMode newMode = FileMode.Create;

			// Reads the fileCopyMode element; with IfExistsExtract and an empty default, a missing
			// element reaches the switch as an empty string and hits the default branch.
			string mode = ConfigProperties.IfExistsExtract(configDOM, "/Config/fileCopyMode", string.Empty);
			switch( mode )
			{
				case "0":
					newMode=FileMode.Append;
					break;
				case "1":
					newMode=FileMode.Create;
					break;
				case "2":
					newMode=FileMode.CreateNew;
					break;
				default:
					break;
			}
			return newMode;
		}

		#region String utilities
		/// <summary>
		/// Builds the destination name by replacing macros in uri with the message ID, the received
		/// source file name, and local date and time stamps; text that contains no macro is
		/// returned as is.
		/// </summary>
		public static string CreateFileName(IBaseMessage message, string uri)
		{
			//Determine the name of the source file
			string sourceFilename="";
			// See if we're dealing with the FTP protocol
			try {
				// If the FTP ReceivedFileName property is absent, Read returns null and ToString
				// throws NullReferenceException; the empty catch swallows it and sourceFilename
				// keeps its prior value.
				sourceFilename = System.IO.Path.GetFileName(message.Context.Read("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/ftp-properties").ToString());
			} catch {}
			// See if we're dealing with the FILE protocol
			try {
				// Runs after the FTP lookup, so when both properties are present the FILE
				// adapter's file name overwrites the FTP one; Path.GetFileName keeps only the last
				// path segment.
				sourceFilename = System.IO.Path.GetFileName(message.Context.Read("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/file-properties").ToString());
			} catch{}
			// If the source file is empty set it to the messageID
			if(sourceFilename.Length == 0)
				sourceFilename = message.MessageID.ToString();
			// Replace file name macros with values
			string destUri = uri.Replace("%MessageID%",message.MessageID.ToString());
			// sourceFilename is never empty at this point, because an empty name was replaced with
			// the message ID just above.
			destUri = destUri.Replace("%SourceFileName%",sourceFilename);
			// The .tz forms append the local UTC offset through the zz specifier, for example
			// "+02"; DateTime.Now is local time.
			destUri = destUri.Replace("%datetime.tz%",DateTime.Now.ToString("yyyy-MM-ddTHHmmsszz"));
			destUri = destUri.Replace("%datetime%",DateTime.Now.ToString("yyyy-MM-ddTHHmmss"));
			destUri = destUri.Replace("%datetime_bts2000%",DateTime.Now.ToString("yyyyMMddHHmmsss"));
			destUri = destUri.Replace("%time%",DateTime.Now.ToString("HHmmss"));
			destUri = destUri.Replace("%time.tz%",DateTime.Now.ToString("HHmmsszz"));
			return destUri;
		}

		/// <summary>
		/// Replaces only %MessageID% in uri with the message's ID and returns the result; uri must
		/// be non-null, since Replace is called on it.
		/// </summary>
		private static string ReplaceMessageID(IBaseMessage message, string uri)
		{
			string messageId = message.MessageID.ToString();
			string newUri = uri.Replace("%MessageID%", messageId);
			return (null == newUri ? uri : newUri);
		}
		#endregion

		#region Extraction methods
		/// <summary>
		/// Reads prop from context under propNS; the returned object is unboxed or cast by the
		/// caller, so the fallback's type must match the target field's type.
		/// </summary>
		private object Extract(IBaseMessageContext context, string prop, string propNS, object fallback, bool isRequired) 
		{
			object returnValue = context.Read(prop, propNS);
			// Only optional properties may fall back; an optional property that is present returns
			// its stored value, skipping the fallback.
			if(!isRequired && (null == returnValue)) 
			{
				return fallback;
			} 
			else 
			{
				// Reached for required properties and for optional ones that are present; the
				// exception text has the form namespace#property to identify the missing setting.
				if(null == returnValue) 
					throw new NoSuchProperty(propNS + "#" + prop);
				else 
					return returnValue;
			}		
		}
		#endregion
		#endregion

	}

}
