namespace FTP_FTPS_SFTP_DynamicTransport
{
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SSOAffiliate", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("73c1e964-0702-4058-88b9-c09b55ccac07")]
    [System.Serializable()]
    [System.Diagnostics.DebuggerNonUserCode()]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    public sealed class SSOAffiliate : Microsoft.XLANGs.BaseTypes.MessageDataPropertyBase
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
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SSOAffiliate", "http://tempuri.org/XMLSchema.xsd");
    }
}
