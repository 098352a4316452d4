/*
 * Exercises the PGP pipeline component through Program.RunPgp against a real gpg, so that what
 * each side writes must be readable by the other. Gpg is a class fixture: one private gpg home
 * holding the data/ key pair and a second signing key, created once for the class and deleted
 * after it. Settings builds the component's property bag, Execute wraps a body and a received file
 * name in a message and runs it, and Body and Name read the resulting bytes and ReceivedFileName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Host;
using Microsoft.BizTalk.Component.Interop;
using Microsoft.BizTalk.Message.Interop;
using PGP_Pipeline_Component;
using Xunit;

namespace Tests
{
	/// <summary>gpg in a home of its own, holding the test key pair of data/ and a second signer.</summary>
	public sealed class Gpg : IDisposable
	{
		public const string Passphrase = "test-passphrase", Recipient = "pgp-test@example.invalid";
		public readonly string Home = Path.Combine(Path.GetTempPath(), "gnupg-" + Guid.NewGuid().ToString("N"));

		public Gpg()
		{
			Directory.CreateDirectory(Home);
			// gpg complains about a home that others can read, so it is restricted to the owner.
			Run.Command("chmod", "700 " + Home);
			Assert.Equal(0, Exec("--import " + Key("public.asc")).code);
			Assert.Equal(0, Exec("--import " + Key("private.asc")).code);
			// This second key has an empty passphrase, can only sign and is not in public.asc, so
			// the signatures it makes fail the component's check.
			Assert.Equal(0, Exec("--passphrase \"\" --quick-generate-key other@example.invalid ed25519 sign never").code);
		}

		public static string Key(string name) { return Path.Combine(Run.Here, "data", name); }

		public (int code, string output) Exec(string arguments)
		{
			// Loopback pinentry lets --passphrase take effect in batch mode, and trust-model
			// always lets the imported key be used without a trust prompt.
			return Run.Command("gpg", "--batch --yes --pinentry-mode loopback --trust-model always " + arguments,
				new Dictionary<string, string> { ["GNUPGHOME"] = Home });
		}

		public void Dispose() { Directory.Delete(Home, true); }
	}

	/// <summary>The PGP pipeline component, run as the pipeline engine runs it.</summary>
	public class PgpTests : IClassFixture<Gpg>
	{
		readonly Gpg gpg;

		public PgpTests(Gpg gpg) { this.gpg = gpg; }

		static IPropertyBag Settings(string operation, string passphrase = Gpg.Passphrase)
		{
			IPropertyBag bag = new PropertyBag();
			var values = new Dictionary<string, object> { ["Operation"] = operation, ["PublicKeyFile"] = Gpg.Key("public.asc"),
				["PrivateKeyFile"] = Gpg.Key("private.asc"), ["Passphrase"] = passphrase, ["ASCIIArmorFlag"] = true, ["IntegrityCheckFlag"] = true };
			foreach (var pair in values)
			{
				object value = pair.Value;
				// Write takes its value by ref, so each value passes through a local object.
				bag.Write(pair.Key, ref value);
			}
			return bag;
		}

		static IBaseMessage Execute(string operation, byte[] body, string receivedFileName)
		{
			return Program.RunPgp(Settings(operation), Program.CreateMessage(new MemoryStream(body), receivedFileName));
		}

		/// <summary>
		/// The cast relies on the component leaving a MemoryStream as the body; ToArray returns its
		/// whole contents whatever the stream's position.
		/// </summary>
		static byte[] Body(IBaseMessage message) { return ((MemoryStream)message.BodyPart.Data).ToArray(); }

		static string Name(IBaseMessage message) { return (string)message.Context.Read("ReceivedFileName", Program.FileNamespace); }

		string Write(string name, byte[] data)
		{
			string file = Path.Combine(gpg.Home, name);
			File.WriteAllBytes(file, data);
			return file;
		}

		[Fact]
		public void Encrypt_GivesArmoredPgp_ThatGpgDecrypts()
		{
			IBaseMessage encrypted = Execute("Encrypt", Encoding.UTF8.GetBytes("for gpg"), "/in/order.xml");

			// The directory is dropped and the extension appended: "/in/order.xml" gives
			// "order.xml.PGP".
			Assert.Equal("order.xml.PGP", Name(encrypted));
			// Opening the key with FileShare.None throws if the component still holds it open, so
			// this checks that the key file was closed.
			File.Open(Gpg.Key("public.asc"), FileMode.Open, FileAccess.Read, FileShare.None).Dispose();
			Assert.StartsWith("-----BEGIN PGP MESSAGE-----", Encoding.ASCII.GetString(Body(encrypted)));
			var decrypted = gpg.Exec("--passphrase " + Gpg.Passphrase + " -d " + Write("order.xml.PGP", Body(encrypted)));
			Assert.Equal(0, decrypted.code);
			// Run.Command puts standard error after standard output, so the decrypted text leads
			// the output.
			Assert.StartsWith("for gpg", decrypted.output);
		}

		[Fact]
		public void Decrypt_WhatGpgEncrypted_DroppingTheExtension()
		{
			string plain = Write("plain.txt", Encoding.UTF8.GetBytes("from gpg"));
			Assert.Equal(0, gpg.Exec("-r " + Gpg.Recipient + " -o " + plain + ".pgp -e " + plain).code);

			IBaseMessage decrypted = Execute("Decrypt", File.ReadAllBytes(plain + ".pgp"), "/in/plain.txt.pgp");

			Assert.Equal("from gpg", Encoding.UTF8.GetString(Body(decrypted)));
			// The ".pgp" extension is removed: "/in/plain.txt.pgp" gives "plain.txt".
			Assert.Equal("plain.txt", Name(decrypted));
		}

		[Fact]
		public void SignAndEncrypt_IsSignedForGpg_AndDecrypts()
		{
			IBaseMessage signed = Execute("Sign and Encrypt", Encoding.UTF8.GetBytes("signed"), "/in/s.txt");
			byte[] body = Body(signed);
			foreach (string key in new[] { "public.asc", "private.asc" })
				File.Open(Gpg.Key(key), FileMode.Open, FileAccess.Read, FileShare.None).Dispose();

			var checkedByGpg = gpg.Exec("--passphrase " + Gpg.Passphrase + " -d " + Write("s.txt.PGP", body));
			// gpg reports the signature check on standard error, which Run.Command appends to the
			// output.
			Assert.Contains("Good signature from \"PGP Test", checkedByGpg.output);
			// Decryption takes the name that encryption gave, "s.txt.PGP", and drops the uppercase
			// extension back to "s.txt".
			IBaseMessage decrypted = Execute("Decrypt", body, Name(signed));
			Assert.Equal("signed", Encoding.UTF8.GetString(Body(decrypted)));
			Assert.Equal("s.txt", Name(decrypted));
		}

		[Fact]
		public void Decrypt_SignedOnlyMessage_IsVerifiedThenDecrypted_AndABadSignatureFails()
		{
			string plain = Write("inner.txt", Encoding.UTF8.GetBytes("signed only"));
			Assert.Equal(0, gpg.Exec("-r " + Gpg.Recipient + " -o " + plain + ".gpg -e " + plain).code);
			// The file that is already encrypted is signed without further encryption, so the
			// component must verify the outer signature and then decrypt the inner message.
			Assert.Equal(0, gpg.Exec("--passphrase " + Gpg.Passphrase + " -u " + Gpg.Recipient + " -o " + plain + ".sig -s " + plain + ".gpg").code);
			// The same input signed by the second key, whose public key the component is not
			// given.
			Assert.Equal(0, gpg.Exec("--passphrase \"\" -u other@example.invalid -o " + plain + ".bad -s " + plain + ".gpg").code);

			IBaseMessage decrypted = Execute("Decrypt", File.ReadAllBytes(plain + ".sig"), "inner.txt.gpg");
			Assert.Equal("signed only", Encoding.UTF8.GetString(Body(decrypted)));
			Assert.Equal("inner.txt", Name(decrypted));

			var badSignature = Assert.ThrowsAny<Exception>(() => Execute("Decrypt", File.ReadAllBytes(plain + ".bad"), "inner.txt.gpg"));
			Assert.Equal("Signature was not valid", badSignature.Message);
		}

		[Fact]
		public void Execute_UnknownOperation_Throws()
		{
			var error = Assert.ThrowsAny<Exception>(() => Execute("Compress", new byte[] { 1 }, "a.txt"));
			Assert.Equal("Invalid Operation: Compress", error.Message);
		}

		[Fact]
		public void LoadAndSave_RoundTripThroughAPropertyBag()
		{
			var component = new PGP();
			component.Load(Settings("Sign and Encrypt"), 0);
			IPropertyBag saved = new PropertyBag();
			component.Save(saved, true, true);

			var reloaded = new PGP();
			reloaded.Load(saved, 0);
			// Settings never sets Extension, so the "PGP" here is the value the component starts
			// with, carried through Save and Load.
			Assert.Equal(("Sign and Encrypt", Gpg.Key("public.asc"), Gpg.Key("private.asc"), Gpg.Passphrase, true, true, "PGP"),
				(reloaded.Operation, reloaded.PublicKeyFile, reloaded.PrivateKeyFile, reloaded.Passphrase,
				reloaded.ASCIIArmorFlag, reloaded.IntegrityCheckFlag, reloaded.Extension));
		}

		[Fact]
		public void Validate_NamesWhatIsMissing()
		{
			var component = new PGP();
			List<string> Messages(IPropertyBag settings)
			{
				component.Load(settings, 0);
				var list = new List<string>();
				// Validate returns an enumerator of message strings, empty when the settings are
				// valid.
				for (var e = component.Validate(null); e.MoveNext();) list.Add((string)e.Current);
				return list;
			}

			Assert.Empty(Messages(Settings("Sign and Encrypt")));
			Assert.Empty(Messages(Settings("Encrypt")));
			Assert.Equal(new[] { "Passphrase is required for decryption." }, Messages(Settings("Decrypt", "")));
			IPropertyBag missingKey = Settings("Encrypt");
			object missing = "/no/such.asc";
			missingKey.Write("PublicKeyFile", ref missing);
			Assert.Equal(new[] { "Public Key File could not be found: /no/such.asc" }, Messages(missingKey));
			// "Sign" alone is not among the accepted operations, unlike "Sign and Encrypt".
			Assert.Equal(new[] { "Invalid Operation: Sign" }, Messages(Settings("Sign")));
		}

		[Fact]
		public void NameVersionDescriptionAndIcon_ComeFromTheResources()
		{
			var component = new PGP();

			Assert.Equal("PGP Pipeline Component", component.Name);
			Assert.Equal("1.0", component.Version);
			Assert.Contains("PGP", component.Description);
			// Icon is a handle, so a zero handle would mean that no icon was loaded from the
			// resources.
			Assert.NotEqual(IntPtr.Zero, component.Icon);
		}
	}
}
