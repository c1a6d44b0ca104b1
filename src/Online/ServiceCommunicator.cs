/*
 * Talks to the online service by POSTing form values with WebClient and parsing the reply bytes
 * into ServiceResponse types. Each call builds a fresh client with UTF-8 encoding, default proxy
 * credentials and a user-agent made of the assembly name and version. The target address joins the
 * configured service URL, the action name and the organization ID. Every request shown sends the
 * security key from common settings, and the second token call also sends the application year and
 * version.
 */
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Text;
using FO.Settings;
using System;

namespace FO.Online
{
    public class ServiceCommunicator
    {
        const string SECURITY_KEY_NAME = "secKey";
        const string APP_YEAR_NAME = "appYear";
        const string APP_VERSION_NAME = "appVersion";

        /// <summary>
        /// Testuje komunikaci se serverem
        /// </summary>
        public ServiceResponse TestCommunication()
        {
            var c = CreateClient();

            var adr = GetAddress("TestComm");
            var values = new NameValueCollection();
            values.Add(SECURITY_KEY_NAME, CommonSettings.Instance.FooSecurityKey);
            // UploadValues sends the collection form-encoded and throws WebException on network
            // failure or an HTTP error status, so such failures reach the caller as exceptions
            // rather than responses.
            var resColl = c.UploadValues(adr, "POST", values);
            var resp = ServiceResponse.FromBytes<ServiceResponse>(resColl, c.Encoding);
            return resp;
        }

        /// <summary>
        /// Zisti token od serveru pro ostatni komunikaci
        /// </summary>
        public SecurityResponse GetSecurityToken()
        {
            var c = CreateClient();

            var adr = GetAddress("Establish");
            var values = new NameValueCollection();
            values.Add(SECURITY_KEY_NAME, CommonSettings.Instance.FooSecurityKey);
            var resColl = c.UploadValues(adr, "POST", values);
            var resp = ServiceResponse.FromBytes<SecurityResponse>(resColl, c.Encoding);
            return resp;
        }

        /// <summary>
        /// Zisti token od serveru pro ostatni komunikaci
        /// </summary>
        /// <param name="appVersion">Verze aplikace</param>
        /// <param name="appYear">Rok aplikace</param>
        public SecurityResponse GetSecurityTokenx(int appYear, string appVersion)
        {
            var c = CreateClient();

            var adr = GetAddress("Establish");
            var values = new NameValueCollection();
            values.Add(SECURITY_KEY_NAME, CommonSettings.Instance.FooSecurityKey);
            values.Add(APP_YEAR_NAME, appYear.ToString());
            values.Add(APP_VERSION_NAME, appVersion);
            var resColl = c.UploadValues(adr, "POST", values);
            var resp = ServiceResponse.FromBytes<SecurityResponse>(resColl, c.Encoding);
            return resp;
        }

        public static WebClient CreateClient()
        {
            var c = new WebClient();
            // Default credentials let requests pass a proxy that requires authentication, using
            // the logged-on user's identity.
            c.Proxy.Credentials = CredentialCache.DefaultCredentials;
            c.Encoding = Encoding.UTF8;

            // change user-agent
            var agId = GetAgentId();
            c.Headers.Add("user-agent", agId);
            return c;
        }

        static string GetAgentId()
        {
            var name = Assembly.GetExecutingAssembly().GetName();
            string agId = string.Format("{0} {1}.{2}.{3}.{4}", name.Name, name.Version.Major, name.Version.Minor, name.Version.Build, name.Version.Revision);
            return agId;
        }

        public static string GetAddress(string action)
        {
            // Segments are joined with slashes and not escaped, so the action Establish gives
            // serviceUrl/Establish/organizationID.
            string adr = string.Format("{0}/{1}/{2}", CommonSettings.Instance.FooServiceUrl, action, CommonSettings.Instance.OrganizationID);
            return adr;
        }

        public static string GetAddress(string action, string secToken)
        {
            string adr = string.Format("{0}/{1}/{2}/{3}", CommonSettings.Instance.FooServiceUrl, action, CommonSettings.Instance.OrganizationID, secToken);
            return adr;
        }

        public static string GetAddress(string action, string secToken, string syncProcessor)
        {
            // syncProcessor becomes the processor query value and is inserted exactly as given,
            // without URL encoding.
            string adr = string.Format("{0}/{1}/{2}/{3}?processor={4}", CommonSettings.Instance.FooServiceUrl, action,
                CommonSettings.Instance.OrganizationID, secToken, syncProcessor);
            return adr;
        }
    }
}
