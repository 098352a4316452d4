namespace FTP_FTPS_SFTP_DynamicTransport
{
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SSH_CreateDisposition", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("351ad164-46b9-4ca4-8ccc-6a1f22a82c4c")]
    [System.Serializable()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    public sealed class SSH_CreateDisposition : Microsoft.XLANGs.BaseTypes.MessageDataPropertyBase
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
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SSH_CreateDisposition", "http://tempuri.org/XMLSchema.xsd");
    }
}
