namespace zsales {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// One error of a SaveResult. statusCode is the code name as the server sends it, e.g.
    /// DUPLICATE_USERNAME.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    public partial class Error {
        
        /// <remarks/>
        public string message { get; set; }
        
        /// <remarks/>
        public string statusCode { get; set; }
    }
}
