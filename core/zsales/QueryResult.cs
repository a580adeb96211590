namespace zsales {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// One page of a query. While done is false, queryMore(queryLocator) returns the next page.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    public partial class QueryResult {
        
        /// <remarks/>
        public bool done { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string queryLocator { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("records", IsNullable=true)]
        public sObject[] records { get; set; }
    }
}
