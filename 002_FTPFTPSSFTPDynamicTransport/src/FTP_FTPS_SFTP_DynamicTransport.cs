namespace FTP_FTPS_SFTP_DynamicTransport {
    
    
    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("FTPType", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("fc33ad14-eba6-4143-a02d-927e605149c7")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class FTPType : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("FTPType", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("Hostname", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("7ba4432e-adf9-43bc-904f-06f0028765bb")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class Hostname : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("Hostname", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("Account", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("fc74d5f9-b536-4e6c-9eac-abb959502e78")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class Account : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("Account", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("Port", "http://tempuri.org/XMLSchema.xsd", "int", "System.Int32")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("a946ac19-99ce-4241-8617-391bb7658530")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class Port : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("Port", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(int);
            }
        }

        private static int PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ConnectTimeout", "http://tempuri.org/XMLSchema.xsd", "int", "System.Int32")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("254daa37-0759-4213-9509-ba18e9c6c401")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ConnectTimeout : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ConnectTimeout", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(int);
            }
        }

        private static int PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("Username", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("5be07ff8-c62e-45be-8157-3ae7e182cb31")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class Username : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("Username", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("Password", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("551556a4-716e-47ff-8e0f-8a2ada4a816e")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class Password : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("Password", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("FTPMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("e11ee17f-5c32-4986-b484-cc31b2ada182")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class FTPMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("FTPMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("LogFTPSession", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("2c5ebc8f-d2f1-4f1c-b485-e2f5e93fac05")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class LogFTPSession : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("LogFTPSession", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("RemoteDirectory", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("d6b6afbc-86fe-4346-bb47-f4996f5ca01f")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class RemoteDirectory : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("RemoteDirectory", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("TempRemoteDirectory", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("a9a9ca5f-f293-4a3d-8397-8fc97eed3991")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class TempRemoteDirectory : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("TempRemoteDirectory", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("RemoteFileName", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("14b3a897-2240-4050-9748-7108af73e60d")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class RemoteFileName : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("RemoteFileName", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("AuthenticationMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("ae7821be-ef8d-4bf0-8d36-bac5ee4b9aa9")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class AuthenticationMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("AuthenticationMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("FTPTraceMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("8b5fe5bc-c254-4c8e-a979-8002371b2584")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class FTPTraceMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("FTPTraceMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("FTPTracePathAndFileName", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("ee1ccf96-ea32-40b3-8dfd-ae5ee0d632ed")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class FTPTracePathAndFileName : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("FTPTracePathAndFileName", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("UsePassiveHostAddress", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("6f4b88ed-9c0c-42ba-b732-8655a194f22e")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class UsePassiveHostAddress : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("UsePassiveHostAddress", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("TransferMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("87853834-9485-4b28-86df-fdd4e441dfef")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class TransferMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("TransferMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("CRLFMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("3e1daf22-1ca0-4e6d-94fa-f6a962d57a0f")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class CRLFMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("CRLFMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ClientCertificate", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("ecd2c5cb-e4a3-4dab-88c7-3b318ef5537a")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ClientCertificate : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ClientCertificate", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ClientCertificatePassword", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("f496122b-69fe-40e9-9acd-f597aece6965")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ClientCertificatePassword : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ClientCertificatePassword", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ClientCertificateSubject", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("c698e401-78e6-4f15-a0d7-a247ae862b71")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ClientCertificateSubject : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ClientCertificateSubject", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("PrivateKeyFile", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("5551892b-8df3-4d6e-963f-d02737666749")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class PrivateKeyFile : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("PrivateKeyFile", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("PrivateKeyFilePassword", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("9da362dd-ec2b-4483-9688-0fced3670392")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class PrivateKeyFilePassword : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("PrivateKeyFilePassword", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ProxyMode", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("ae372b6f-0a30-415f-9f07-49066088a6bb")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ProxyMode : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ProxyMode", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ProxyHostName", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("3c7e4c74-ad00-4cff-a367-5e88541995c9")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ProxyHostName : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ProxyHostName", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ProxyPort", "http://tempuri.org/XMLSchema.xsd", "int", "System.Int32")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("a6c9aa03-d026-4d4d-8e73-6fa4c33a5b05")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ProxyPort : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ProxyPort", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(int);
            }
        }

        private static int PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ProxyUserName", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("cd93e0ea-205c-4936-8099-7f87ff10fa31")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ProxyUserName : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ProxyUserName", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ProxyPassword", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("15327e8b-f4bb-4382-b54a-5506fa5653b4")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ProxyPassword : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ProxyPassword", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("HttpProxyAuthMethod", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("caa6e7fd-8093-4cf0-9636-4b474127cc52")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class HttpProxyAuthMethod : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("HttpProxyAuthMethod", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("TumbleweedCertificateCommonName", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("688ef7da-fe4a-4e55-b41a-30288534b834")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class TumbleweedCertificateCommonName : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("TumbleweedCertificateCommonName", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("InovisVANFTP_SSL", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("3883aa8c-5da3-42c5-bfab-345c735cf0c3")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class InovisVANFTP_SSL : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("InovisVANFTP_SSL", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("SOCKSVersion", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("44d63b40-2c23-4693-9aa1-32619e1218bc")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class SOCKSVersion : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("SOCKSVersion", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ActivePortStartRange", "http://tempuri.org/XMLSchema.xsd", "int", "System.Int32")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("cd158642-aea4-47b9-85df-0c391c561e89")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ActivePortStartRange : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ActivePortStartRange", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(int);
            }
        }

        private static int PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ActivePortEndRange", "http://tempuri.org/XMLSchema.xsd", "int", "System.Int32")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("ed471d7a-161a-4bdc-8ac6-0cb24b2e2d2a")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ActivePortEndRange : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ActivePortEndRange", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(int);
            }
        }

        private static int PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }

    [Microsoft.XLANGs.BaseTypes.PropertyTypeAttribute("ClearControlChannel", "http://tempuri.org/XMLSchema.xsd", "string", "System.String")]
    [Microsoft.XLANGs.BaseTypes.PropertyGuidAttribute("9f0e7f68-fd2e-454a-9030-4261c6746d38")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.BizTalk.Schema.Compiler", "3.0.1.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Serializable()]
    public sealed class ClearControlChannel : Microsoft.XLANGs.BaseTypes.MessageContextPropertyBase {
        
        [System.NonSerialized()]
        private static System.Xml.XmlQualifiedName _QName = new System.Xml.XmlQualifiedName("ClearControlChannel", "http://tempuri.org/XMLSchema.xsd");

        public override System.Xml.XmlQualifiedName Name {
            get {
                return _QName;
            }
        }

        public override System.Type Type {
            get {
                return typeof(string);
            }
        }

        private static string PropertyValueType {
            get {
                throw new System.NotSupportedException();
            }
        }
    }
}
