/*
 * A BizTalk pipeline component that encrypts, signs and encrypts, or decrypts the message body
 * with PGP key files, as chosen by the Operation property. Its settings live in private fields
 * exposed as properties. Load fills them from the pipeline's property bag, Save writes them back,
 * and Validate checks them at design time. At run time Execute gets a seekable body stream and
 * passes it to EncryptClass or DecryptClass. It then swaps the result in as the body data,
 * registers it with the pipeline's resource tracker, and rewrites the file adapter's
 * ReceivedFileName property to add or drop an extension.
 */
using System;
using Microsoft.BizTalk.Message.Interop;
using Microsoft.BizTalk.Component.Interop;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.IO;
using Microsoft.BizTalk.Streaming;
using System.Runtime.InteropServices;

namespace PGP_Pipeline_Component
{
    //
    // This attribute controls how your component will be displayed in the BizTalk Server Administration console.
    //
    [ComponentCategory(CategoryTypes.CATID_Any)]
    [ComponentCategory(CategoryTypes.CATID_Streamable)]
    [ComponentCategory(CategoryTypes.CATID_PipelineComponent)]
    //
    // This GUID is the class ID by which your component will be identified.
    //
    [Guid("8a75239c-0c2a-4828-840c-61d7fe0a70d5")]

    public class PGP : Microsoft.BizTalk.Component.Interop.IComponent, IBaseComponent, IPersistPropertyBag, IComponentUI
    {

        #region IComponent Members
        /// <summary>
        /// Passed to the library as the integrity-check flag when encrypting; decryption ignores
        /// it.
        /// </summary>
        [Description("Integrity check: true or false (default is false)")]
        public bool IntegrityCheckFlag
        {
            get { return _IntegrityCheckFlag; }
            set { _IntegrityCheckFlag = value; }
        }

        /// <summary>
        /// Supplies the component name, version, description and toolbox icon from the assembly's
        /// embedded resources.
        /// </summary>
        private ResourceManager resourceManager =
            new ResourceManager("PGP_Pipeline_Component.PGP", Assembly.GetExecutingAssembly());

        private bool _IntegrityCheckFlag = false;

        [Description("The private key passphrase.")]
        public string Passphrase
        {
            get { return _Passphrase; }
            set { _Passphrase = value; }
        }
        /// <summary>
        /// Serves both as the private key password for decryption and as the passphrase for
        /// signing.
        /// </summary>
        private string _Passphrase;

        [Description("The full path location of the private key for decryption or signing.")]
        public string PrivateKeyFile
        {
            get { return _PrivateKeyFile; }
            set { _PrivateKeyFile = value; }
        }
        /// <summary>
        /// Read only by Decrypt and Sign and Encrypt; Encrypt needs just the public key.
        /// </summary>
        private string _PrivateKeyFile;

        [Description("ASCII Armor: true or false (default is false)")]
        public bool ASCIIArmorFlag
        {
            get { return _ASCIIArmorFlag; }
            set { _ASCIIArmorFlag = value; }
        }
        private bool _ASCIIArmorFlag = false;

        [Description("The extension to be added to the filename after encryption. [default value: PGP]")]
        public string Extension
        {
            get { return _Extension; }
            set { _Extension = value; }
        }
        /// <summary>
        /// Appended after a dot to the received file name when encrypting, so with the default,
        /// data.xml becomes data.xml.PGP.
        /// </summary>
        private string _Extension = "PGP";

        [Description("The full path location of the public key.")]
        public string PublicKeyFile
        {
            get { return _PublicKeyFile; }
            set { _PublicKeyFile = value; }
        }
        /// <summary>
        /// Required by both encrypting operations, and opened by decryption only when the incoming
        /// message is signed only.
        /// </summary>
        private string _PublicKeyFile;

        [Description("The operation being performed: Encrypt, Decrypt, or Sign and Encrypt.")]
        public string Operation
        {
            get { return _Operation; }
            set { _Operation = value; }
        }
        /// <summary>
        /// Compared after upper-casing, so encrypt, Encrypt and ENCRYPT all select the same branch.
        /// The accepted texts are ENCRYPT, SIGN AND ENCRYPT and DECRYPT, and a null value is
        /// treated as an empty, invalid one.
        /// </summary>
        private string _Operation;


        //
        // This property returns your component's name.
        //
        [Browsable(false)]
        public string Name
        {
            get
            {
                // Looked up under the invariant culture, so the value does not vary with the
                // host's UI language.
                return resourceManager.GetString("COMPONENTNAME",
                    CultureInfo.InvariantCulture);
            }
        }

        //
        // This property returns your component's version string.
        //
        [Browsable(false)]
        public string Version
        {
            get
            {
                return resourceManager.GetString("COMPONENTVERSION",
                    CultureInfo.InvariantCulture);
            }
        }

        //
        // This property returns your component's description string.
        //
        [Browsable(false)]
        public string Description
        {
            get
            {
                return resourceManager.GetString("COMPONENTDESCRIPTION",
                    CultureInfo.InvariantCulture);
            }
        }

        public void GetClassID(out Guid classid)
        {
            // Must stay equal to the Guid attribute on the class, since both identify the same
            // component.
            classid = new Guid("8a75239c-0c2a-4828-840c-61d7fe0a70d5");

        }

        /// <summary>
        /// Nothing to initialise here, because the field initialisers already set the defaults.
        /// </summary>
        public void InitNew()
        {

        }

        public virtual void Load(IPropertyBag pb, int errlog)
        {
            // Each property is optional in the bag. A null read leaves the current field value in
            // place, except for ASCIIArmorFlag and Extension, which are reset to false and PGP
            // instead.
            object val = null;
            val = ReadPropertyBag(pb, "IntegrityCheckFlag");
            if (val != null)
            {
                // The cast expects the bag to hold a boolean; a value of any other type throws
                // InvalidCastException here.
                _IntegrityCheckFlag = (bool)val;
            }

            val = ReadPropertyBag(pb, "Passphrase");
            if (val != null)
            {
                _Passphrase = (string)val;
            }

            val = ReadPropertyBag(pb, "PrivateKeyFile");
            if (val != null)
            {
                _PrivateKeyFile = (string)val;
            }

            val = ReadPropertyBag(pb, "ASCIIArmorFlag");
            if (val != null)
            {
                _ASCIIArmorFlag = (bool)val;
            }
            else
                _ASCIIArmorFlag = false;

            val = ReadPropertyBag(pb, "Extension");
            if (val != null)
            {
                _Extension = (string)val;
            }
            else
                _Extension = "PGP";

            val = ReadPropertyBag(pb, "PublicKeyFile");
            if (val != null)
            {
                _PublicKeyFile = (string)val;
            }

            val = ReadPropertyBag(pb, "Operation");
            if (val != null)
            {
                _Operation = (string)val;
            }
        }

        public virtual void Save(IPropertyBag pb, bool fClearDirty,
            bool fSaveAllProperties)
        {
            // All seven properties are written every time, whatever fClearDirty and
            // fSaveAllProperties say, under the same names that Load reads.
            WritePropertyBag(pb, "IntegrityCheckFlag", IntegrityCheckFlag);
            WritePropertyBag(pb, "Passphrase", Passphrase);
            WritePropertyBag(pb, "PrivateKeyFile", PrivateKeyFile);
            WritePropertyBag(pb, "ASCIIArmorFlag", ASCIIArmorFlag);
            WritePropertyBag(pb, "Extension", Extension);
            WritePropertyBag(pb, "PublicKeyFile", PublicKeyFile);
            WritePropertyBag(pb, "Operation", Operation);
        }

        private object ReadPropertyBag(IPropertyBag pb, string
            propName)
        {
            object val = null;
            try
            {
                // An ArgumentException from the bag becomes a null result, which Load treats as an
                // absent property.
                pb.Read(propName, out val, 0);
            }
            catch (ArgumentException)
            {
                return val;
            }
            catch (Exception ex)
            {
                // Any other failure is rethrown as an ApplicationException carrying only the
                // message, so the original exception type and stack trace are not kept.
                throw new ApplicationException(ex.Message);
            }
            return val;
        }

        private void WritePropertyBag(IPropertyBag pb, string propName, object val)
        {
            try
            {
                // Failures are rewrapped the same way as in ReadPropertyBag.
                pb.Write(propName, ref val);
            }
            catch (Exception ex)
            {
                throw new ApplicationException(ex.Message);
            }
        }

        #endregion

        #region IComponentUI Members


        //
        // This is the icon that will be displayed in the toolbox area
        // of the BizTalk Editor.
        //
        [Browsable(false)]
        public IntPtr Icon
        {
            get
            {
                // The resource must be a Bitmap for this cast, and GetHicon creates a new native
                // icon handle on each call.
                return ((System.Drawing.Bitmap)resourceManager.GetObject("COMPONENTICON",
                    CultureInfo.InvariantCulture)).GetHicon();
            }
        }

        //
        // This method is called by the BizTalk Editor at design time when
        // a user wants to verify whether all properties required by your 
        // component have been correctly set.
        //
        public System.Collections.IEnumerator Validate(object obj)
        {

            // Collects one message per problem; an empty enumerator means the configuration
            // passed.
            ArrayList strList = new ArrayList();
            switch ((Operation ?? "").ToUpper())
            {
                case "SIGN AND ENCRYPT":
                case "ENCRYPT":
                    if (string.IsNullOrEmpty(PublicKeyFile))
                    {
                        strList.Add("Public Key File is required for encryption.");
                    }
                    else if (!File.Exists(PublicKeyFile))
                    {
                        strList.Add("Public Key File could not be found: " + PublicKeyFile);
                    }
                    //remove dot
                    if (Extension.StartsWith("."))
                    {
                        // Validation also rewrites the property, so an extension entered as .pgp
                        // is stored as pgp. Execute trims leading dots again in any case.
                        Extension = Extension.Substring(1);
                    }

                    break;
                case "DECRYPT":
                    if (string.IsNullOrEmpty(PrivateKeyFile))
                    {
                        strList.Add("Private Key File is required for decryption.");
                    }
                    else if (!File.Exists(PrivateKeyFile))
                    {
                        strList.Add("Private Key File could not be found: " + PrivateKeyFile);
                    }
                    // The public key is not checked here, although decryption opens it when the
                    // message turns out to be signed only.
                    if (string.IsNullOrEmpty(Passphrase))
                    {
                        strList.Add("Passphrase is required for decryption.");
                    }
                    break;
                default:
                    strList.Add("Invalid Operation: " + Operation);
                    break;
            }
            return strList.GetEnumerator();
        }

        #endregion

        //
        // This method provides the core implementation for your component when used
        // in pipelines where Messages are already resident in memory, such as
        // Send pipelines.
        //
        public IBaseMessage Execute(IPipelineContext pContext, IBaseMessage pInMsg)
        {

            Debug.WriteLine("Begin Execute method for PGP pipeline component.");
            IBaseMessagePart bodyPart = pInMsg.BodyPart;
            IBaseMessageContext context = pInMsg.Context;
            string originalFileName = "";
            if (bodyPart != null)
            {
                // The body stream is made seekable, wrapping it if needed, because the decryption
                // path seeks back to the start more than once. It is then rewound so every
                // operation reads from the first byte.
                Stream strm = BizTalkSeekableStream.GetSafeDataStream(bodyPart);
                strm.Seek(0, SeekOrigin.Begin);
                try
                {
                    // Only the last path segment is kept, splitting on both backslash and slash,
                    // so C:\in\data.xml and /in/data.xml both give data.xml.
                    originalFileName = context.Read("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/file-properties").ToString();
                    // remove path if necessary
                    if (originalFileName.Contains(@"\"))
                    {
                        originalFileName = originalFileName.Substring(originalFileName.LastIndexOf(@"\") + 1);
                    }
                    if (originalFileName.Contains(@"/"))
                    {
                        originalFileName = originalFileName.Substring(originalFileName.LastIndexOf(@"/") + 1);
                    }


                    // Each branch replaces the body data with a new stream rather than writing
                    // into the original one. It registers that stream with the resource tracker so
                    // the pipeline disposes of it along with the message.
                    switch ((Operation ?? "").ToUpper())
                    {
                        case "ENCRYPT":
                            MemoryStream encStrm = EncryptClass.EncryptStream(strm, PublicKeyFile, ASCIIArmorFlag, IntegrityCheckFlag);
                            encStrm.Seek(0, SeekOrigin.Begin);
                            // The rewind comes before the assignment because EncryptStream returns
                            // the stream positioned at its end.
                            bodyPart.Data = encStrm;
                            // track the new message stream for disposal
                            pContext.ResourceTracker.AddResource(encStrm);
                            // TrimStart drops any number of leading dots, so an Extension of ..pgp
                            // or pgp both turn data.xml into data.xml.pgp.
                            context.Write("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/file-properties", originalFileName + "." + Extension.TrimStart('.'));

                            break;
                        case "SIGN AND ENCRYPT":

                            Stream signStrm = EncryptClass.SignAndEncryptStream(strm, PublicKeyFile, PrivateKeyFile, Passphrase, ASCIIArmorFlag, IntegrityCheckFlag);
                            signStrm.Seek(0, SeekOrigin.Begin);
                            bodyPart.Data = signStrm;
                            // track the new message stream for disposal
                            pContext.ResourceTracker.AddResource(signStrm);
                            context.Write("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/file-properties", originalFileName + "." + Extension.TrimStart('.'));
                            break;
                        case "DECRYPT":

                            // VerifyAndDecrypt disposes strm when it returns, so the original body
                            // stream must not be read after this call.
                            Stream decStrm = DecryptClass.VerifyAndDecrypt(strm, PrivateKeyFile, Passphrase, PublicKeyFile);
                            // A null result means the signature check failed, and the exception
                            // stops the message instead of passing on an empty body.
                            if (decStrm == null)
                                throw new Exception("Signature was not valid");
                            decStrm.Seek(0, SeekOrigin.Begin);
                            bodyPart.Data = decStrm;
                            // track the new message stream for disposal
                            pContext.ResourceTracker.AddResource(decStrm);
                            // The test looks for .PGP or .GPG anywhere in the upper-cased name,
                            // but only the last extension is removed. So data.xml.pgp becomes
                            // data.xml, while data.pgp.bak becomes data.pgp.
                            if (originalFileName.ToUpper().Contains(".PGP") | originalFileName.ToUpper().Contains(".GPG"))
                                originalFileName = Path.GetFileNameWithoutExtension(originalFileName);
                            // Written even when no extension was removed, so after decryption the
                            // property always holds the bare file name without its path.
                            context.Write("ReceivedFileName", "http://schemas.microsoft.com/BizTalk/2003/file-properties", originalFileName);
                            break;
                        default:
                            // Accepts the same values as Validate; anything else fails at run
                            // time.
                            throw new Exception("Invalid Operation: " + Operation);
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Returns the same message object with its body data and context changed. A message
            // without a body part passes through untouched.
            return pInMsg;
        }
    }
}
