namespace zsales {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Outcome of create or update for one record, in the order the records were sent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    public partial class SaveResult {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("errors")]
        public Error[] errors { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string id { get; set; }
        
        /// <remarks/>
        public bool success { get; set; }
    }
}
