namespace FTP_FTPS_SFTP_DynamicTransport
{
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SSHFileAccess", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("38a7359d-9dd0-4e41-9ff1-ca7e92304459")]
    [System.Serializable()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    public sealed class SSHFileAccess : Microsoft.XLANGs.BaseTypes.MessageDataPropertyBase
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
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SSHFileAccess", "http://tempuri.org/XMLSchema.xsd");
    }
}
