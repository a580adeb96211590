namespace zsales {
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SOAP header carrying the session id of a login on every later call.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="urn:partner.soap.sforce.com", IsNullable=false)]
    public partial class SessionHeader : System.Web.Services.Protocols.SoapHeader {
        
        /// <remarks/>
        public string sessionId { get; set; }
    }
}
