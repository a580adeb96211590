namespace zsales {
    using System.Xml;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// A record of the partner API: its object type, its Id and its fields as XML elements in
    /// Any. The elements are read in this order, so in a query result the first Id element fills
    /// Id and every selected field, Id included, lands in Any in SELECT order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sobject.partner.soap.sforce.com")]
    public partial class sObject {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string type { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Id { get; set; }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Order=2)]
        public System.Xml.XmlElement[] Any { get; set; }
    }
}
