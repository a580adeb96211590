using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SelvaTor.AppCode.OAuth
{
    public class OAuthHelperHttp
    {

        readonly static HttpClient httpClient = ProxyHttpClientFactory.Create();
        static readonly string clientId = "<client-id>";
        static readonly string clientSecret = "<client-secret>";

        private static async Task<String> getAccessToken()
        {

            if(PersistSetting.getInstance().CommonSettings.OauthIdentity == null || !PersistSetting.getInstance().CommonSettings.OauthIdentity.AdminConsent) 
            {
                throw new Exception("Please click on \"Admin Consent\" to get admin approval for AZure AD");
            }
            
            string tenantId = PersistSetting.getInstance().CommonSettings.OauthIdentity.Tenant;
        
            string tokenEndpoint = $"https://login.microsoftonline.com/{tenantId}/oauth2/v2.0/token";
            string contentType = "application/x-www-form-urlencoded";
            StringContent content = new StringContent($"client_id={clientId}&scope=https://graph.microsoft.com/.default&client_secret={clientSecret}&grant_type=client_credentials", Encoding.UTF8, contentType);
       
            HttpResponseMessage response = await httpClient.PostAsync(tokenEndpoint, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }
        public static Task<string> findUserByUPN(string upn)
        {
            try
            {
                return Task.Run(async () =>
                {
                    var accessToken = getAccessToken().Result;


                    var response = await httpClient.GetAsync("http://www.contoso.com/");
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsStringAsync();
                });
            }
            catch (Exception ex)
            {
                LoggerSimple.LogInfo("\nException Caught!");
                LoggerSimple.LogInfo("Message :{0} ", ex.Message);

              
            }
            return null;
        }


    }
}
