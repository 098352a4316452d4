using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPExceptions
{
	/// <summary>
	/// This exception type is thrown when the adapter encounters errors configuring the adapter or sending requests.
	/// </summary>
	internal class FTP_FTPS_SFTPException : ApplicationException 
	{
		/// <summary>
		/// Generic error message shown when the adapter encounters an unexpected error.
		/// </summary>
		public static string UnhandledTransmit_Error = "The FTP_FTPS_SFTP Adapter encounted an error transmitting a batch of messages.";

		/// <summary>
		/// Default constructor implementation
		/// </summary>
		public FTP_FTPS_SFTPException()
			: base()
		{
		}

		/// <summary>
		/// Initializing constructor implementation
		/// </summary>
		/// <param name="msg">Exception Message</param>
		public FTP_FTPS_SFTPException(string msg)
			: base(msg)
		{
		}

		/// <summary>
		/// Initializing constructor implementation
		/// </summary>
		/// <param name="inner">Inner Exception</param>
		public FTP_FTPS_SFTPException(Exception inner)
			: base(string.Empty, inner)
		{
		}

		/// <summary>
		/// Initializing constructor implementation
		/// </summary>
		/// <param name="msg">Exception Message</param>
		/// <param name="e">Inner Exception</param>
		public FTP_FTPS_SFTPException(string msg, Exception e)
			: base(msg, e)
		{
		}
	
		/// <summary>
		/// Default SerializationInfo constructor implemetation
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">Streaming context </param>
		protected FTP_FTPS_SFTPException(SerializationInfo info, StreamingContext context) 
			: base( info, context ) 
		{
		}
	} // class FTP_FTPS_SFTPException
}
