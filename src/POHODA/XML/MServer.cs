/*
 * Sends a data pack's XML text to the configured server and parses the reply into a ResponsePack.
 * The WebClient carries a custom STW-Authorization header with "Basic " plus base64 of
 * user:password, a text/xml content type, and Windows-1250 encoding. GetAddress normalises the
 * configured URL so that it ends in xml.
 */
using System;
using System.Text;
using System.Net;

namespace FO.POHODA.XML
{
    public static class MServer
    {
        public static ResponsePack SendDataPack(DataPack pack)
        {
            WebClient client = CreateWebClient(PhSettings.Instance.MServerUser, PhSettings.Instance.MServerPassword);
            string url = GetAddress();
            string date = pack.GetXmlString();

            // UploadString posts the text and blocks until the response arrives. Any WebClient
            // exception goes straight to the caller.
            string result = client.UploadString(url, date);

            var respPack = new ResponsePack();
            respPack.Parse(result);

            return respPack;
        }

        private static WebClient CreateWebClient(string user, string pass)
        {
            WebClient client = new WebClient();
            string authHeader = GetAuthHeaderValue(user, pass);
            client.Headers.Add("STW-Authorization", authHeader);
            client.Headers.Add("Content-Type", "text/xml");
            // This encoding is applied both to the uploaded string and to decoding the response.
            client.Encoding = Encoding.GetEncoding("Windows-1250");
            return client;
        }

        private static string GetAuthHeaderValue(string user, string pass)
        {
            // The credentials are encoded with Encoding.Default, the system code page, rather than
            // the client's Windows-1250.
            string authHeader = "Basic " + Convert.ToBase64String(Encoding.Default.GetBytes(string.Format("{0}:{1}", user, pass)));
            return authHeader;
        }

        private static string GetAddress()
        {
            // The URL is lowercased first. Then "xml" is appended unless the URL already ends in
            // it, with a "/" added in between when needed. For example, ".../" becomes ".../xml",
            // and ".../api" becomes ".../api/xml".
            string url = PhSettings.Instance.MServerUrl.ToLower();

            if (!url.EndsWith("xml"))
            {
                if (!url.EndsWith("/"))
                    url += "/";

                url += "xml";
            }

            return url;
        }

    }
}
