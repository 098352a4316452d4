/*
 * Builds PGP output in memory from a BizTalk message stream, either encrypted to a public key file
 * or also signed with a passphrase-protected private key file. The armor and integrity-check flags
 * go straight to the library, and the key file streams are disposed when each method returns.
 */
using DidiSoft.Pgp;
using System;
using Microsoft.BizTalk.Message.Interop;
using System.IO;
using System.IO.Compression;
using Microsoft.BizTalk.Streaming;
using System.Linq;

namespace PGP_Pipeline_Component {
    class EncryptClass {
        public static MemoryStream EncryptStream(Stream strm_BizTalkMsg, String str_PublicKey,
            Boolean bool_ASCIIArmorFlag, Boolean bool_IntegrityCheckFlag) {
            PGPLib pgp = new PGPLib();
            using Stream pub = File.OpenRead(str_PublicKey);
            MemoryStream encStrm = new MemoryStream();

            pgp.EncryptStream(strm_BizTalkMsg, pub, encStrm, bool_ASCIIArmorFlag, bool_IntegrityCheckFlag);

            // Returned without rewinding, so Execute seeks it to the start before making it the
            // body.
            return encStrm;
        }
        public static Stream SignAndEncryptStream(Stream strm_BizTalkMsg, String str_PublicKey, String str_PrivateKey, String str_PassPhrase,
            Boolean bool_ASCIIArmorFlag, Boolean bool_IntegrityCheckFlag) {
            PGPLib pgp = new PGPLib();
            using Stream pub = File.OpenRead(str_PublicKey);
            using Stream key = File.OpenRead(str_PrivateKey);

            // A fixed name handed to the library with the signed content, independent of the
            // message's received file name.
            string filename = "INPUT.txt";
            MemoryStream output = new MemoryStream();
            pgp.SignAndEncryptStream(strm_BizTalkMsg, filename, key, str_PassPhrase, pub, output, bool_ASCIIArmorFlag, bool_IntegrityCheckFlag);

            // reset the stream Position
            output = new MemoryStream(output.ToArray());
            return output;
        }
    }
}
