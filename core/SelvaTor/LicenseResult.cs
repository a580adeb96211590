/*
 * XmlSerializer mapping for a license service reply: a ServiceResult root with a status code, a
 * message and a nested result that describes one license.
 */
using System;
using System.Xml.Serialization;

namespace SelvaTor
{
    [XmlRoot(ElementName = "ServiceResult")]
    public class LicenseResult
    {
        [XmlElement(ElementName = "code")]
        public int Code { get; set; }
        [XmlElement(ElementName = "message")]
        public string Message { get; set; }
        [XmlElement(ElementName = "result")]
        public Result Result { get; set; }
    }

    /// <summary>
    /// License details inside the reply. Elements absent from the XML leave their properties at
    /// default values, such as null, DateTime.MinValue or false.
    /// </summary>
    public class Result
    {
        [XmlElement(ElementName = "id")]
        public string Id { get; set; }
        /// <summary>
        /// validFrom and validTill must be in xs:dateTime form for XmlSerializer to read them.
        /// </summary>
        [XmlElement(ElementName = "validFrom")]
        public DateTime ValidFrom { get; set; }
        [XmlElement(ElementName = "validForDays")]
        public int ValidForDays { get; set; }
        [XmlElement(ElementName = "trial")]
        public bool Trial { get; set; }
        [XmlElement(ElementName = "email")]
        public string Email { get; set; }
        [XmlElement(ElementName = "customerId")]
        public string CustomerId { get; set; }
        [XmlElement(ElementName = "createdBy")]
        public string CreatedBy { get; set; }
        [XmlElement(ElementName = "keyData")]
        public string KeyData { get; set; }
        [XmlElement(ElementName = "validTill")]
        public DateTime ValidTill { get; set; }
    }
}
