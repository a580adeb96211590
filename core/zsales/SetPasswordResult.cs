namespace zsales {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Answer of setPassword; it has no content, a failure comes back as a SoapException.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:partner.soap.sforce.com")]
    public partial class SetPasswordResult {
    }
}
