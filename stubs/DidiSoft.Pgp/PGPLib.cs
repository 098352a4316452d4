// Replacement of the commercial DidiSoft OpenPGP library (not served): PGPLib and PGPInspectLib
// hand on to BouncyCastle.Cryptography. Only the members that the PGP pipeline component calls,
// doing real OpenPGP (what gpg writes and reads); keys may be ASCII armored or binary.
using System;
using System.IO;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.IO;

namespace DidiSoft.Pgp
{
	public class PGPLib
	{
		/// <summary>Encrypts input for the first encryption key of publicKey.</summary>
		public void EncryptStream(Stream input, Stream publicKey, Stream output, bool asciiArmor, bool withIntegrityCheck)
		{
			Write(input, PgpLiteralData.Console, null, null, publicKey, output, asciiArmor, withIntegrityCheck);
		}

		/// <summary>Signs input with the signing key of privateKey, then encrypts it for publicKey.</summary>
		public void SignAndEncryptStream(Stream input, string fileName, Stream privateKey, string passphrase,
			Stream publicKey, Stream output, bool asciiArmor, bool withIntegrityCheck)
		{
			Write(input, fileName, privateKey, passphrase, publicKey, output, asciiArmor, withIntegrityCheck);
		}

		/// <summary>
		/// Writes the signed content of a signed (not encrypted) message to output, and answers
		/// whether its signature is good for a key of publicKey.
		/// </summary>
		public bool VerifyStream(Stream input, Stream publicKey, Stream output)
		{
			PgpPublicKeyRingBundle keys = new PgpPublicKeyRingBundle(PgpUtilities.GetDecoderStream(publicKey));
			PgpObjectFactory factory = new PgpObjectFactory(PgpUtilities.GetDecoderStream(input));
			PgpOnePassSignature onePass = null;
			PgpPublicKey key = null;
			for (PgpObject item = factory.NextPgpObject(); item != null; item = factory.NextPgpObject())
			{
				if (item is PgpCompressedData compressed)
					factory = new PgpObjectFactory(compressed.GetDataStream());
				else if (item is PgpOnePassSignatureList onePassList)
				{
					onePass = onePassList[0];
					key = keys.GetPublicKey(onePass.KeyId);
					if (key != null)
						onePass.InitVerify(key);
				}
				else if (item is PgpLiteralData literal)
				{
					byte[] content = Streams.ReadAll(literal.GetInputStream());
					output.Write(content, 0, content.Length);
					if (key != null)
						onePass.Update(content);
				}
				else if (item is PgpSignatureList signatures)
					return key != null && onePass.Verify(signatures[0]);
			}
			return false;
		}

		/// <summary>Decrypts input with the matching key of privateKey and writes the literal data.</summary>
		public void DecryptStream(Stream input, Stream privateKey, string passphrase, Stream output)
		{
			PgpSecretKeyRingBundle secretKeys = new PgpSecretKeyRingBundle(PgpUtilities.GetDecoderStream(privateKey));
			PgpObjectFactory factory = new PgpObjectFactory(PgpUtilities.GetDecoderStream(input));
			PgpObject item = factory.NextPgpObject();
			PgpEncryptedDataList encrypted = item as PgpEncryptedDataList ?? (PgpEncryptedDataList)factory.NextPgpObject();

			foreach (PgpPublicKeyEncryptedData data in encrypted.GetEncryptedDataObjects())
			{
				PgpSecretKey secretKey = secretKeys.GetSecretKey(data.KeyId);
				if (secretKey == null)
					continue;
				factory = new PgpObjectFactory(data.GetDataStream(secretKey.ExtractPrivateKey(passphrase.ToCharArray())));
				for (item = factory.NextPgpObject(); item != null; item = factory.NextPgpObject())
				{
					if (item is PgpCompressedData compressed)
						factory = new PgpObjectFactory(compressed.GetDataStream());
					else if (item is PgpLiteralData literal)
					{
						Streams.PipeAll(literal.GetInputStream(), output);
						if (data.IsIntegrityProtected() && !data.Verify())
							throw new PgpException("The message failed its integrity check.");
						return;
					}
				}
				throw new PgpException("The message holds no literal data.");
			}
			throw new PgpException("No secret key for the message was found.");
		}

		// Writes [sign] -> literal -> compress -> encrypt -> [armor], as gpg does.
		static void Write(Stream input, string fileName, Stream privateKey, string passphrase,
			Stream publicKey, Stream output, bool asciiArmor, bool withIntegrityCheck)
		{
			// The cipher is fixed at AES-256 here, as is ZIP compression below, whereas the
			// library's PGPLib lets its Cypher and Compression properties choose them.
			PgpEncryptedDataGenerator encryptor = new PgpEncryptedDataGenerator(SymmetricKeyAlgorithmTag.Aes256, withIntegrityCheck, new SecureRandom());
			encryptor.AddMethod(FindEncryptionKey(publicKey));
			Stream armored = asciiArmor ? new ArmoredOutputStream(output) : output;
			byte[] content = Streams.ReadAll(input);
			using (Stream encrypted = encryptor.Open(armored, new byte[1 << 16]))
			{
				PgpCompressedDataGenerator compressor = new PgpCompressedDataGenerator(CompressionAlgorithmTag.Zip);
				using (Stream compressed = compressor.Open(encrypted))
				{
					PgpSignatureGenerator signer = null;
					if (privateKey != null)
					{
						PgpSecretKey secretKey = FindSigningKey(privateKey);
						signer = new PgpSignatureGenerator(secretKey.PublicKey.Algorithm, HashAlgorithmTag.Sha256);
						signer.InitSign(PgpSignature.BinaryDocument, secretKey.ExtractPrivateKey(passphrase.ToCharArray()));
						signer.GenerateOnePassVersion(false).Encode(compressed);
					}
					PgpLiteralDataGenerator literal = new PgpLiteralDataGenerator();
					using (Stream literalOut = literal.Open(compressed, PgpLiteralData.Binary, fileName, content.Length, DateTime.UtcNow))
						literalOut.Write(content, 0, content.Length);
					if (signer != null)
					{
						signer.Update(content);
						signer.Generate().Encode(compressed);
					}
				}
			}
			if (asciiArmor)
				armored.Dispose();
		}

		static PgpPublicKey FindEncryptionKey(Stream publicKey)
		{
			PgpPublicKey found = null;
			foreach (PgpPublicKeyRing ring in new PgpPublicKeyRingBundle(PgpUtilities.GetDecoderStream(publicKey)).GetKeyRings())
				foreach (PgpPublicKey key in ring.GetPublicKeys())
					if (key.IsEncryptionKey && (found == null || found.IsMasterKey))
						found = key;
			return found ?? throw new PgpException("The public key file holds no encryption key.");
		}

		static PgpSecretKey FindSigningKey(Stream privateKey)
		{
			foreach (PgpSecretKeyRing ring in new PgpSecretKeyRingBundle(PgpUtilities.GetDecoderStream(privateKey)).GetKeyRings())
				foreach (PgpSecretKey key in ring.GetSecretKeys())
					if (key.IsSigningKey)
						return key;
			throw new PgpException("The private key file holds no signing key.");
		}
	}
}

namespace DidiSoft.Pgp.Inspect
{
	public class PGPInspectLib
	{
		/// <summary>Whether the message is signed without being encrypted.</summary>
		public bool IsSignedOnly(Stream input)
		{
			long start = input.Position;
			try
			{
				PgpObjectFactory factory = new PgpObjectFactory(PgpUtilities.GetDecoderStream(input));
				PgpObject item = factory.NextPgpObject();
				if (item is PgpMarker)
					item = factory.NextPgpObject();
				if (item is PgpCompressedData compressed)
					item = new PgpObjectFactory(compressed.GetDataStream()).NextPgpObject();
				return item is PgpOnePassSignatureList || item is PgpSignatureList;
			}
			finally
			{
				input.Position = start;
			}
		}
	}
}
