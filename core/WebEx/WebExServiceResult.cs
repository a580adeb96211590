namespace WebEx
{
    /// <summary>
    /// Outcome of a WebEx XML API call; Reason holds the server's reason when it failed.
    /// </summary>
    public class WebExServiceResult
    {
        public bool Succeded { get; set; }
        public string Reason { get; set; }
    }
}
