namespace FTP_FTPS_SFTP_DynamicTransport
{
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SshPrivateKeyPassphrase", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("12327535-586b-4cbc-af5f-a4d9b870a6f7")]
    [System.Serializable()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    public sealed class SshPrivateKeyPassphrase : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase
    {

        private static string PropertyValueType
        {
            get
            {
                throw new System.NotSupportedException();
            }
        }

        public override System.Xml.XmlQualifiedName Name
        {
            get
            {
                return _QName;
            }
        }

        public override System.Type Type
        {
            get
            {
                return typeof(string);
            }
        }

        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SshPrivateKeyPassphrase", "http://tempuri.org/XMLSchema.xsd");
    }
}
