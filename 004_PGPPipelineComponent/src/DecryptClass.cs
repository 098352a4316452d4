/*
 * Decrypts a PGP message from a BizTalk stream using a private key file, and first checks a
 * signature against a public key file when the inspector reports the message as signed only. The
 * caller's stream is disposed when the method ends. The result is an in-memory stream left at the
 * position where decryption stopped, so the caller rewinds it before use. A failed signature check
 * returns null rather than throwing.
 */
using DidiSoft.Pgp;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.Streaming;
using DidiSoft.Pgp.Inspect;


namespace PGP_Pipeline_Component
{
    class DecryptClass
    {
        public static Stream VerifyAndDecrypt(Stream strm_BizTalkMsg, String str_PrivateKey, String str_PrivateKeyPassword, String str_PublicKey)
        {
            
            PGPLib pgp = new PGPLib();
            PGPInspectLib inspector = new PGPInspectLib();
            MemoryStream signedContent;

            using (strm_BizTalkMsg)
            {
                signedContent = new MemoryStream();

                // The public key file is opened only in this signed-only case. Any other message
                // goes straight to decryption with the private key.
                if (inspector.IsSignedOnly(strm_BizTalkMsg))
                {
                    Boolean signVerificationResult = false;
                    using (Stream verif = File.OpenRead(str_PublicKey))
                    {
                        // Verify the signature first (from the original message) to extract the originally signed content. 
                        // The signed content is needed in order to allow hash verification of the orinal (processed)  message.
                        strm_BizTalkMsg.Seek(0, SeekOrigin.Begin);
                        signVerificationResult = pgp.VerifyStream(strm_BizTalkMsg, verif, signedContent);
                    }
                    
                    MemoryStream decrypted = new MemoryStream();

                    // Decryption works on a fresh copy of the content that verification recovered,
                    // and it runs whatever the verification result was. Only the return value
                    // below depends on that result.
                    using (Stream priv = File.OpenRead(str_PrivateKey))
                    {
                        strm_BizTalkMsg.Seek(0, SeekOrigin.Begin);
                        // Decrypt the already verified content. 
                        pgp.DecryptStream(new MemoryStream(signedContent.ToArray()), priv, str_PrivateKeyPassword, decrypted);
                    }

                    if (signVerificationResult == true)
                    {
                        return decrypted;
                    }
                    else
                    {
                        EventLog.WriteEntry("PGP Pipeline Component", "Signature was not valid");
                        return null;
                    }
                }
                else
                {
                    MemoryStream decrypted = new MemoryStream();
                    using (Stream priv = File.OpenRead(str_PrivateKey))
                    {
                        strm_BizTalkMsg.Seek(0, SeekOrigin.Begin);
                        pgp.DecryptStream(strm_BizTalkMsg, priv, str_PrivateKeyPassword, decrypted);
                        return decrypted;
                    }
                }   
            }
        }
    }
}
