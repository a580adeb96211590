namespace zsales {
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP header of query and queryMore: the number of records per page.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:partner.soap.sforce.com", IsNullable=false)]
    public partial class QueryOptions : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public int batchSize { get; set; }
        
        /// <summary>
        /// batchSize is sent only when this is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool batchSizeSpecified { get; set; }
    }
}
