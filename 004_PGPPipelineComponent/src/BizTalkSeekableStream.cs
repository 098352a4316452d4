using System;
using System.IO;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.Streaming;

namespace PGP_Pipeline_Component
{
    class BizTalkSeekableStream
    {
        /// <summary>
        /// Returns a seekable body stream. When it has to build a wrapper, it also assigns the
        /// wrapper to the part's Data, so later readers of the part use the same stream as the
        /// caller.
        /// </summary>
        internal static Stream GetSafeDataStream(IBaseMessagePart messagePart)
        {
            Stream originalDataStream = messagePart.GetOriginalDataStream();
            if (originalDataStream.CanSeek)
            {
                return originalDataStream;
            }
            else
            {
                Stream messageDataStream;
                try
                {
                    // Check for the message data stream first. Avoiding an exception is 
                    // better, so we may prefer methods that don't throw if they fail.
                    messageDataStream = messagePart.Data;
                }
                catch (NotSupportedException)
                {
                    messageDataStream = null;
                }
                // A Data stream that differs from the original is returned without checking
                // CanSeek. A wrapper is built only when Data is missing or is the original stream
                // itself.
                if (messageDataStream != null && !messageDataStream.Equals(originalDataStream))
                {
                    return messageDataStream;
                }
                else
                {
                    // The BizTalk stream does not support seeking, and it is the same 
                    // stream that the message data references, so we need to wrap it.
                    Stream seekableStream = new ReadOnlySeekableStream(originalDataStream);
                    // Assigning back keeps the part and the caller on one wrapper rather than two
                    // readers over one forward-only source.
                    messagePart.Data = seekableStream;
                    return seekableStream;
                }
            }
        }
    }
}
