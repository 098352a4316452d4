namespace FTP_FTPS_SFTP_DynamicTransport
{
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SSH_CreateDispositionAdditional", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("c76de118-8c11-4244-8ef9-c07a2e7a16ae")]
    [System.Serializable()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    public sealed class SSH_CreateDispositionAdditional : Microsoft.XLANGs.BaseTypes.MessageDataPropertyBase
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
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SSH_CreateDispositionAdditional", "http://tempuri.org/XMLSchema.xsd");
    }
}
