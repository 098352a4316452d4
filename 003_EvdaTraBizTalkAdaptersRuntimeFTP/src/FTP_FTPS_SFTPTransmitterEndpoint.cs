using System;
using System.IO;
using System.Diagnostics;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using Microsoft.BizTalk.Streaming;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.TransportProxy.Interop;
using Microsoft.BizTalk.Component.Interop;
using Chilkat;

using EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPExceptions;
using FTP_FTPS_SFTP_Common_Utilities;
using Microsoft.Samples.BizTalk.Adapter.Common;

namespace EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPTransmitter
{
	/// <summary>
	/// Sends messages configured send port.
	/// </summary>
	internal class FTP_FTPS_SFTPTransmitterEndpoint : AsyncTransmitterEndpoint
	{
		/// <summary>
		/// Namespace recorded by Open; ProcessMessage reads every per-message transmit property
		/// under it.
		/// </summary>
		string propertyNamespace;

		// the object that sends documents to the destination
		IBTTransportProxy transportProxy = null;

		// the object that maintains runtime state and invokes this object
		AsyncTransmitter asyncTransmitter = null;

		/// <summary>
		/// Constructor sets up reference to the adapter 'parent' transmitter.
		/// </summary>
		/// <param name="asyncTransmitter">Parent transmitter.</param>
		public FTP_FTPS_SFTPTransmitterEndpoint( AsyncTransmitter asyncTransmitter ) : base( asyncTransmitter )
		{
			this.asyncTransmitter = asyncTransmitter;
			this.transportProxy = asyncTransmitter.TransportProxy;
		}

		/// <summary>
		/// Handles Open notification from adapter framework; stores off file properties in member for later use.
		/// </summary>
		/// <param name="endpointParameters">The endpoind parameters.</param>
		/// <param name="handlerPropertyBag">Property bag containing transmiter endpoints properties.</param>
		/// <param name="propertyNamespace">Namespace of the properties contained in the handlerPropertyBag.</param>
		public override void Open( EndpointParameters endpointParameters, IPropertyBag handlerPropertyBag, string propertyNamespace )
		{
			// Only the namespace is kept here; all other settings are read again from each message
			// in ProcessMessage, so per-message overrides take effect.
			this.propertyNamespace = propertyNamespace;
		}

		/// <summary>
		/// Transmits the message to the FTP, FTPS or SFTP server.
		/// </summary>
		/// <param name="message">The message to transmit</param>
		/// <returns>Always null; no response message is returned</returns>
		public override IBaseMessage ProcessMessage( IBaseMessage message )
		{			
			Stream inStream = message.BodyPart.Data;

			// Any FTPType other than exactly "FTP" or "FTPS" goes to the SFTP branch, including an
			// empty value or a different letter case.
			FTP_FTPS_SFTPTransmitProperties transmitConfig = new FTP_FTPS_SFTPTransmitProperties(message, propertyNamespace);
			if(transmitConfig.FTPType  == "FTP" || transmitConfig.FTPType  == "FTPS")
			{
				Chilkat.Ftp2 ftp = new Ftp2();
				try
				{
					bool success;
					success = false;
					// The five empty strings fill connection parameters this send path does not
					// set. The connection helper reports failure by returning false rather than
					// throwing, so the result is checked below.
					success = FTP_FTPS_SFTP_Common.ConnectToFtp(ftp, 
						transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
						// Connection Info Properties
						transmitConfig.HostName, transmitConfig.Account, transmitConfig.Port, transmitConfig.ConnectTimeout, 
						// User Properties
						transmitConfig.Username, transmitConfig.Password, transmitConfig.RemoteDirectory, 
						// FTP/FTPS Properties
						transmitConfig.FTPMode, transmitConfig.AuthenticationMode, transmitConfig.LogFTPSession, transmitConfig.UsePassiveHostAddress, 
						// TCP/IP Properties
						transmitConfig.TransferMode, transmitConfig.CRLFMode,
						// SSL Security Context Properties
						transmitConfig.ClientCertificate, transmitConfig.ClientCertificatePassword, transmitConfig.ClientCertificateSubject,
						transmitConfig.PrivateKeyFile, transmitConfig.PrivateKeyFilePassword, 
						// Firewall Properties
						transmitConfig.ProxyMode,  transmitConfig.ProxyHostName, transmitConfig.ProxyPort, transmitConfig.ProxyUserName, transmitConfig.ProxyPassword,
						transmitConfig.TumbleweedCertificateCommonName,
						transmitConfig.InovisVANFTP_SSL, "", "", "", "", "", 
						transmitConfig.SOCKSVersion,
						// Active port properties
						transmitConfig.ActivePortStartRange, transmitConfig.ActivePortEndRange, transmitConfig.ClearControlChannel, transmitConfig.SSOAffiliate);

					if(!(success))
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							"Unable to Connect to server:" + transmitConfig.HostName + "\r\n" + ftp.LastErrorText, System.Diagnostics.EventLogEntryType.Error);
						// Throwing here passes through the catch below, which wraps it again with
						// the file name. The finally block still calls Disconnect.
						throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to Connect to server: " + transmitConfig.HostName + "\r\n" + ftp.LastErrorText);
					}

					// Check to see if you are sending the file to a temp location.
					if (transmitConfig.TempRemoteDirectory.Length > 0)
					{
						string tempFileName;
						string destFolder;
						string srcFolder;

						// The file name is built from the message and the configured
						// RemoteFileName pattern. It is built the same way again before the upload
						// and in the catch, so the same message gives the same name each time.
						tempFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);
						destFolder = FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName(transmitConfig.RemoteDirectory, "FTPS");
						srcFolder = FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName(transmitConfig.TempRemoteDirectory, "FTPS");
		

						success = ftp.ChangeRemoteDir(srcFolder);
						// A failed directory change only throws while the session is still
						// connected. If the connection has dropped, execution continues and the
						// upload below fails and throws instead.
						if(!(success))
						{
							if(ftp.IsConnected)
							{
								FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
									"Unable to find remote directory: " + srcFolder + "\n", System.Diagnostics.EventLogEntryType.Error);
								throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to find remote directory: " + srcFolder + "\n");
							}
						}

						byte[] outdata = null;
						// The whole body is read into memory before upload, so memory use grows
						// with message size.
						outdata = ReadFully(inStream, 0);

						tempFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);
						success = ftp.PutFileFromBinaryData(tempFileName, outdata);
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter was not able to send file: " + tempFileName + "\r\n--------------------\r\n" + ftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Warning);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("FTP_FTPS_SFTP Adapter was not able to send file: " + tempFileName + "\r\n--------------------\r\n" + ftp.LastErrorText);
						}
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName, 
							"FTP_FTPS_SFTP Adapter successfully sent file: " + tempFileName,
							System.Diagnostics.EventLogEntryType.Information);


						// Move the file from the Temp directory to the Published directory
						success = ftp.RenameRemoteFile(srcFolder + tempFileName, destFolder + tempFileName);
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter was not able to move file: " + srcFolder 
								+ tempFileName + "to: " + destFolder + tempFileName + "\r\n--------------------\r\n" + ftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Warning);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("FTP_FTPS_SFTP Adapter was not able to move file: " + srcFolder 
								+ tempFileName + "to: " + destFolder + tempFileName + "\r\n--------------------\r\n" + ftp.LastErrorText);
						}
					}
					// Direct send to published folder
					else
					{
						// Change to desired directory.
						string destFolder;
						destFolder = FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName(transmitConfig.RemoteDirectory, "FTPS");
						// An empty cleaned folder skips the directory change, so the file goes to
						// whatever directory the connection left current.
						if (destFolder.Length > 0)
						{
							success = ftp.ChangeRemoteDir(destFolder);
							if(!(success))
							{
								if(ftp.IsConnected)
								{
									FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
										"Unable to find remote directory: " + destFolder + "\n", System.Diagnostics.EventLogEntryType.Error);
									throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to find remote directory: " + destFolder + "\n");
								}
							}
						}

						byte[] outdata = null;
						outdata = ReadFully(inStream, 0);
						string publishFileName;

						publishFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);
						success = ftp.PutFileFromBinaryData(publishFileName, outdata);
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"Not able to send file: " + publishFileName + "\r\n--------------------\r\n" + ftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Warning);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Not able to send file: " + publishFileName + "\r\n--------------------\r\n" + ftp.LastErrorText);
						}
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName, 
							"Successfully sent file: " + publishFileName,
							System.Diagnostics.EventLogEntryType.Information);
					}

					// This explicit Disconnect comes before the session log is written. The
					// finally block disconnects again on every path, including this one.
					success = ftp.Disconnect();
					if (ftp.KeepSessionLog)
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							ftp.SessionLog, System.Diagnostics.EventLogEntryType.Information);
					}
		

					// no return mesage to the engine
					return null;
				}
				catch(FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException ftpEx)
				{
					string originalFTP_FTPS_SFTPFileName;
					originalFTP_FTPS_SFTPFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);

					// The library name in the error text is replaced with the adapter name before
					// tracing.
					FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
						"FTP_FTPS_SFTP Adapter was not able to send file: " + originalFTP_FTPS_SFTPFileName + "\r\n--------------------\r\n" + ftp.LastErrorText.Replace("Chilkat", "FTP_FTPS_SFTP Adapter "),
						System.Diagnostics.EventLogEntryType.Error);
					if (ftp.KeepSessionLog)
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							ftp.SessionLog, System.Diagnostics.EventLogEntryType.Information);
					}

					string innerMsg;
					innerMsg = ftpEx.InnerException == null ? "" : ftpEx.InnerException.Message;

					// Only FTP_FTPS_SFTPException is caught. Other exceptions propagate unwrapped,
					// and the finally block still closes the connection. The original exception is
					// kept as the inner exception.
					throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to transmit file " + originalFTP_FTPS_SFTPFileName +
						".\nInner Exception:\n" + ftpEx.Message + "\n" + innerMsg,
						ftpEx);
				}
				finally
				{
					// Close the connection
					ftp.Disconnect();
				}
			}// If FTPS
			else 
			{
				Chilkat.SFtp sftp = new SFtp();
				try
				{
					bool success;
					success = false;
					success = FTP_FTPS_SFTP_Common.ConnectToSFTP(sftp, 
						transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
						// Connection Info Properties
						transmitConfig.HostName, transmitConfig.Port, transmitConfig.ConnectTimeout,
						// User Properties
						transmitConfig.Username, transmitConfig.Password, 
						// SFTP properties
						transmitConfig.LogFTPSession, transmitConfig.RemoteDirectory,
						transmitConfig.SSHPrivateKeyPathAndFileName, transmitConfig.SSHPrivateKeyPassphrase,
						// Firewall Properties
						transmitConfig.HttpProxyAuthMethod, transmitConfig.ProxyHostName, transmitConfig.ProxyPort, transmitConfig.ProxyUserName, transmitConfig.ProxyPassword,
						transmitConfig.SOCKSVersion,
						// Affiliate Application
						transmitConfig.SSOAffiliate);

					if(!(success))
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							"Unable to connect to server " + transmitConfig.HostName + "\r\n" + sftp.LastErrorText, 
							EventLogEntryType.Warning);
						// The SFTP connection is closed before throwing; the finally block calls
						// Disconnect once more.
						sftp.Disconnect();
						throw new	FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to Connect to server:" + transmitConfig.HostName + "\r\n" + sftp.LastErrorText);
					}
					
					success = sftp.InitializeSftp();


					byte[] outdata = null;
					outdata = ReadFully(inStream, 0);
					


					string sendFileName;
					string publishFolder;
					string tempFolder;
	
					// The name is created once and reused for the temp path, the publish path and
					// the rename. This keeps the file name identical in both folders.
					sendFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);

					publishFolder = FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName(transmitConfig.RemoteDirectory, "SFTP");
					tempFolder = FTP_FTPS_SFTP_Common.CleanedUpFTPFolderName(transmitConfig.TempRemoteDirectory, "SFTP");



					// Default file access is "writeOnly" unless another access has been configured.
					string fileAccess;
					fileAccess = "writeOnly";
					// An empty SSHFileAccess keeps "writeOnly"; any non-empty value is passed to
					// OpenFile unchanged.
					if (transmitConfig.SSHFileAccess.Length > 0)
					{
						fileAccess = transmitConfig.SSHFileAccess;
					}
					// Set the default create disposition to "createTruncate".
					string createDisposition = "createTruncate";
					// Unless we are using dynamic Create Disposition check to see if additional values have been supplied..
					if (transmitConfig.SSHCreateDisposition != "createTruncate" | transmitConfig.SSHCreateDispositionAdditional.Length > 0)
					{
						// We need to create a string that looks like this:
						// Create Disposition, Create Disposition Addition, i.e: "createTruncate,push"; an empty Create Disposition keeps "createTruncate".
						createDisposition = ((transmitConfig.SSHCreateDisposition.Length > 0 ? transmitConfig.SSHCreateDisposition : createDisposition) + "," + transmitConfig.SSHCreateDispositionAdditional.Replace(" ", "")).TrimEnd(',');
					}

					// This traces the server's resolved home directory, to help set
					// RemoteDirectory relative to it.
					FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
						"Home Directory absolute path: " + sftp.RealPath("./", "") + "\n\nThe SFTP protocol represents file names as strings.  File names are assumed to use the slash ('/') character as a directory separator.  File names starting with a slash are \"absolute\", and are relative to the root of the file system.  Names starting with any other character are relative to the user's default directory (home directory).  Note that identifying the user is assumed to take place outside of this protocol.  Servers SHOULD interpret a path name component \"..\" as referring to the parent directory, and \".\" as referring to the current directory.\n\nIf you are having tranfering a file, set your Remote Directory relative to the absolute Home Directory.", 
						System.Diagnostics.EventLogEntryType.Information);


					if (transmitConfig.TempRemoteDirectory.Length > 0)
					{
						string handle;
						// The temp upload always uses "createTruncate" and ignores the composed
						// createDisposition, which is used only for direct publishing.
						handle = sftp.OpenFile(tempFolder + sendFileName, fileAccess,
							// Only use "createTruncate" or "createNew".
							"createTruncate");

						success = sftp.WriteFileBytes(handle,outdata);
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter was not able to send file: " + tempFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Warning);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("FTP_FTPS_SFTP Adapter was not able to send file: " + tempFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText);
						}
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName, 
							"FTP_FTPS_SFTP Adapter successfully sent file: " + tempFolder + sendFileName,
							System.Diagnostics.EventLogEntryType.Information);

						// The handle is closed before the rename so the server sees the completed
						// file when it is moved.
						success = sftp.CloseHandle(handle);

						// Move the file from the Temp directory to the Published directory
						success = sftp.RenameFileOrDir(tempFolder + sendFileName, publishFolder + sendFileName);
						// A failed rename is traced as an error and throws, so the message is not
						// reported as sent while the file stays in the temp folder.
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter not able to move file from: " + tempFolder + sendFileName + " to: " + publishFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Error);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("FTP_FTPS_SFTP Adapter not able to move file from: " + tempFolder + sendFileName + " to: " + publishFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText);
						}
						else
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter successfully moved file from: " + tempFolder + sendFileName + " to: " + publishFolder + sendFileName,
								System.Diagnostics.EventLogEntryType.Information);
						}
					}
					else // Publish data directly;
					{
						string handle;
						// Direct publishing uses the composed create disposition, so values such
						// as "createTruncate,push" apply only here.
						handle = sftp.OpenFile(publishFolder + sendFileName, fileAccess, createDisposition);

						success = sftp.WriteFileBytes(handle,outdata);
						if(!(success))
						{
							FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
								"FTP_FTPS_SFTP Adapter was not able to send file: " + publishFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText,
								System.Diagnostics.EventLogEntryType.Warning);
							throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("FTP_FTPS_SFTP Adapter was not able to send file: " + publishFolder + sendFileName + "\r\n--------------------\r\n" + sftp.LastErrorText);
						}
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName, 
							"FTP_FTPS_SFTP Adapter successfully sent file: " + publishFolder + sendFileName,
							System.Diagnostics.EventLogEntryType.Information);

						success = sftp.CloseHandle(handle);
					}

					sftp.Disconnect();
					if (sftp.KeepSessionLog)
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							sftp.SessionLog, System.Diagnostics.EventLogEntryType.Information);
					}

					// no return mesage to the engine
					return null;
				}
				catch(FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException ftpEx)
				{
					string originalFTP_FTPS_SFTPFileName;
					originalFTP_FTPS_SFTPFileName = FTP_FTPS_SFTPTransmitProperties.CreateFileName(message, transmitConfig.RemoteFileName);

					FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
						"FTP_FTPS_SFTP Adapter was not able to send file: " + originalFTP_FTPS_SFTPFileName + "\r\n--------------------\r\n" + sftp.LastErrorText.Replace("Chilkat", "FTP_FTPS_SFTP Adapter "),
						System.Diagnostics.EventLogEntryType.Error);
					// The session log is written to the trace only when the library was told to
					// keep it.
					if (sftp.KeepSessionLog)
					{
						FTP_FTPS_SFTP_Common.TraceFTP(transmitConfig.FTPTraceMode, transmitConfig.FTPTracePathAndFileName,
							sftp.SessionLog, System.Diagnostics.EventLogEntryType.Information);
					}

					string innerMsg;
					innerMsg = ftpEx.InnerException == null ? "" : ftpEx.InnerException.Message;

					throw new FTP_FTPS_SFTPExceptions.FTP_FTPS_SFTPException("Unable to transmit file " + originalFTP_FTPS_SFTPFileName +
						".\nInner Exception:\n" + ftpEx.Message + "\n" + innerMsg, 
						ftpEx);
				}
				finally
				{
					sftp.Disconnect();
				}
			} // if SFTP type
		} // ProcessMessage()


		/// <summary>
		/// Builds the BizTalk response message to the pipeline
		/// </summary>
		/// <param name="response">Content of the response</param>
		/// <param name="context">Message context for the response</param>
		/// <returns>BizTalk response message</returns>
		private IBaseMessage BuildResponseMessage( Stream response, IBaseMessageContext context )
		{
			IBaseMessage responseMessage = null;
			Stream responseStream = response;

			try
			{
				VirtualStream stream = new VirtualStream();
				int bytesRead = 0;
				// Data is copied in 8K chunks until Read returns 0, so streams that return short
				// reads are handled.
				byte[] buffer = new byte[ 0x2000 ]; // use 8K buffer

				while( (bytesRead = responseStream.Read( buffer, 0, buffer.Length ) ) > 0 )
				{
					stream.Write( buffer, 0, bytesRead );
				}

				// The source is closed after copying. The finally block disposes it again, which
				// also runs if the copy throws.
				response.Seek( 0, SeekOrigin.Begin );
				response.Close();

				// rewind virtual stream, then create the BizTalk message
				stream.Position = 0;
				IBaseMessageFactory msgFactory = transportProxy.GetMessageFactory();
				responseMessage = msgFactory.CreateMessage();
				IBaseMessagePart partBody = msgFactory.CreateMessagePart();
				partBody.Data = stream;
				// The copied stream becomes the body part, and passing true marks it as the
				// message body.
				responseMessage.AddPart( "Body", partBody, true );

				// copy over the context the adapter sent us
				responseMessage.Context = context;
			}
			finally
			{
				if( null != responseStream )
					responseStream.Dispose();
			}

			return responseMessage;
		}



			/// <summary>
			/// Reads a stream fully into a byte array.
			/// </summary>
			/// <param name="stream">The data stream that needs to be read</param>
			/// <param name="initialLength">Initial Length</param>
			/// <returns>A byte array containing the stream</returns>
			public static byte[] ReadFully(Stream stream, int initialLength) 
			{
				// If we've been passed an unhelpful initial length, just
				// use 32K.
				if (initialLength < 1)
				{
					// With no usable initial length, the buffer starts at 32768 bytes and doubles
					// as needed.
					initialLength = 32768;
				}

				byte[] buffer = new byte[initialLength];
				int read=0;

				int chunk;
				// Read may return fewer bytes than asked, so the offset advances by what was
				// actually read until Read returns 0.
				while ( (chunk = stream.Read(buffer, read, buffer.Length-read)) > 0) 
				{
					read += chunk;

					// If we've reached the end of our buffer, check to see if there's
					// any more information
					if (read == buffer.Length) 
					{
						// A full buffer does not mean end of stream, so one extra byte is read to
						// find out. With exactly 32768 bytes, ReadByte returns -1 and the full
						// buffer is returned as is, with no copy.
						int nextByte = stream.ReadByte();

						// End of stream? If so, we're done
						if (nextByte == -1) 
						{
							return buffer;
						}

						// Nope. Resize the buffer, put in the byte we've just
						// read, and continue
						byte[] newBuffer = new byte[buffer.Length*2];
						Array.Copy(buffer, newBuffer, buffer.Length);
						// The probe byte is already consumed from the stream, so it must be stored
						// at index read and counted.
						newBuffer[read]=(byte)nextByte;
						buffer = newBuffer;
						read++;
					}
				}
				// Buffer is now too big. Shrink it.
				byte[] ret = new byte[read];
				Array.Copy(buffer, ret, read);
				return ret;
			}




		/// <summary>
		/// Opens an XML reader over the original body stream of the message; no response is produced.
		/// </summary>
		/// <param name="msg">Incoming message.</param>
		/// <param name="config">The FTP_FTPS_SFTP configuration.</param>
		/// <returns>The response stream, always null.</returns>
		private Stream SendFTP_FTPS_SFTPRequest( IBaseMessage msg, FTP_FTPS_SFTPTransmitProperties config )
		{
			VirtualStream responseStream = null;
			string dataString = string.Empty;

			IBaseMessagePart bodyPart = msg.BodyPart;

			// load the message from the incoming stream
			Stream sendStream;
			// Both the body part and its original stream may be null; either one skips the reader.
			if( null != bodyPart && null != (sendStream = bodyPart.GetOriginalDataStream()) )
			{
				XmlTextReader reader = new XmlTextReader( sendStream );
			}

			// Nothing assigns responseStream, so this method always returns null.
			return responseStream;
		}
	} // class FTP_FTPS_SFTPTransmitterEndpoint
}
