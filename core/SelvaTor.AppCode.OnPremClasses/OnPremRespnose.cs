namespace SelvaTor.AppCode.OnPremClasses
{
    /// <summary>
    /// The cloud service's JSON answer to the on-premises registration and settings calls of the
    /// cloud connect dialog: code 1 or 2 is success, message says why not, and result carries the
    /// settings XML text or, for the registration, an object with the notificationUrl.
    /// </summary>
    public class OnPremRespnose
    {
        public int code { get; set; }
        public string message { get; set; }
        public dynamic result { get; set; }
    }
}
