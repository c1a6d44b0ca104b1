/*
 * WebClient subclass that applies an optional Timeout, in milliseconds, to every request it
 * creates. When Timeout is null, the request keeps its default.
 */
using System;
using System.Net;

namespace FO.Online
{
    /// <summary>
    /// http://stackoverflow.com/questions/3376388/how-to-set-timeout-for-a-webclient-request
    /// </summary>
    public class WebClientFO : WebClient
    {
        public Nullable<int> Timeout { get; set; }

        protected override WebRequest GetWebRequest(Uri address) 
        {
            var request = base.GetWebRequest(address);
            if (this.Timeout.HasValue)
            {
                request.Timeout = this.Timeout.Value;
            }
            return request;
        }
    }
}
