namespace EvdaTra.BizTalk.Adapters.Runtime.FTP_FTPS_SFTPTransmitter
{
    using System;
    using System.Runtime.InteropServices;
    using System.Xml;

    using Microsoft.BizTalk.Component.Interop;
    using Microsoft.BizTalk.TransportProxy.Interop;
    using Microsoft.Samples.BizTalk.Adapter.Common;

    /// <summary>
    /// An instance of the batch which uses a FTP_FTPS_SFTPTransmitterEndpoint to perform the actual FTP_FTPS_SFTP Put operation 
    /// </summary>
    public class FTP_FTPS_SFTPTransmitAdapterBatch : AsyncTransmitterBatch
    {
        /// <summary>
        /// Constructs a new instance of this type.
        /// </summary>
        /// <param name="maxBatchSize">The maximum batch size</param>
        /// <param name="propertyNamespace">The Property namespace.</param>
        /// <param name="transportProxy">An instance of  IBTTransportProxy (pertaining to the IPipelineContext 
        /// received during Adapter Configuration).</param>
        /// <param name="asyncTransmitter">The FTP_FTPS_SFTP transmit adapter that is instantiating this batch</param>
        public FTP_FTPS_SFTPTransmitAdapterBatch(int maxBatchSize,
                                             string propertyNamespace,
                                             IBTTransportProxy transportProxy,
                                             AsyncTransmitter asyncTransmitter)
            :
        base(maxBatchSize, typeof(FTP_FTPS_SFTPTransmitterEndpoint), propertyNamespace, null, transportProxy, asyncTransmitter)
        {
        }
    }

    /// <summary>
    /// Defines the FTP_FTPS_SFTP Transmit Adapter.  This class defines the information that is returned to BizTalk when it
    /// queries the FTP_FTPS_SFTP Transmit adapter for information.  You may do the same if you are building an adapter
    /// with an UI component (e.g. Send, Receive, or T-Shooter tabs on the BizTalk Administration console).
    /// </summary>
    [Guid("6cee5c0f-92b6-49a0-8c58-c2f01bdcda0f")]
    public sealed class FTP_FTPS_SFTPTransmitAdapter : AsyncTransmitter
    {
        /// <summary>
        /// This value identifies the adapter's message context properties; changing it breaks
        /// lookups of properties written under the old namespace.
        /// </summary>
        private static string FTP_FTPS_SFTPNamespace = "http://schemas.microsoft.com/FTP_FTPS_SFTP";

        /// <summary>
        /// Create an instance of this type. FTP_FTPS_SFTPTransmitAdapter
        /// </summary>
        public FTP_FTPS_SFTPTransmitAdapter()
            : base("FTP_FTPS_SFTP Transmit Adapter",
                   "1.0",
                   "FTP_FTPS_SFTP Send Adapter",
                   "FTP_FTPS_SFTP",
                   new Guid("6cee5c0f-92b6-49a0-8c58-c2f01bdcda0f"),
                   FTP_FTPS_SFTPNamespace,
                   typeof(FTP_FTPS_SFTPTransmitterEndpoint),
                   10)
        {
        }

        /// <summary>
        /// An Adapter Batch is used by the transmit pipeline to send documents through the Transmit Endpoint.  This is used
        /// by COM+ to directly create a batch of the proper type.
        /// </summary>
        /// <returns>An instance of FTP_FTPS_SFTPTransmitAdapterBatch</returns>
        override protected IBTTransmitterBatch CreateAsyncTransmitterBatch()
        {
            // The namespace passed here must match the one given to the base constructor, so that
            // batch messages read their send-location properties under the same namespace as the
            // adapter.
            return new FTP_FTPS_SFTPTransmitAdapterBatch(this.MaxBatchSize, FTP_FTPS_SFTPNamespace, this.TransportProxy, this);
        }

        /// <summary>
        /// Builds per-location transfer settings from the send location URI; a new instance is
        /// created on each call, so no settings are shared between locations.
        /// </summary>
        public ConfigProperties CreateProperties(string uri)
        {
            return new FTP_FTPS_SFTPTransmitProperties(uri);
        }

        /// <summary>
        /// Using the Adapter and Transmit Handler properties bags, this method fills out the default properties for the
        /// Adapter (e.g. version) and for the handler if one exists.
        /// </summary>
        protected override void
        HandlerPropertyBagLoaded()
        {
            IPropertyBag transmitHandlerPropertyBag = this.HandlerPropertyBag;

            // A send handler may have no property bag; in that case no handler defaults are
            // applied and processing continues without error.
            if (null != transmitHandlerPropertyBag)
            {
                XmlDocument doc = ConfigProperties.IfExistsExtractConfigDom(transmitHandlerPropertyBag);

                // The bag may exist without a configuration document; a null result means there is
                // nothing to apply.
                if (null != doc)
                {
                    // Handler settings are applied once when the handler bag loads, before any
                    // per-location properties are built, so they act as defaults shared by every
                    // send location of this handler.
                    FTP_FTPS_SFTPTransmitProperties.TransmitHandlerConfiguration(doc);
                }
            }
        }
    }
}
