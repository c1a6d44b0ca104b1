// Stand-in for the outside servers FO talks to over HTTP: the FO online service, the flight-tracker gate,
// the Smirak export and POHODA's mServer. One HttpListener on 127.0.0.1, a route per service:
//   POST /foo/{action}/{OrganizationID}   FO online service (FooService.cs)
//   GET  /flighttracker/gate_fo.php       flight-tracker gate (CsvExports.cs)
//   GET  /smirak/api/flight/export        Smirak export (CsvExports.cs)
//   POST /pohoda/xml                      POHODA mServer (PohodaMServer.cs)
// The CSV routes serve the files of the folder given at start.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Http
{
    public sealed class HttpStandIn : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly CsvExports _csv;
        readonly PohodaMServer _mServer = new PohodaMServer();

        /// <summary>
        /// Port 0 takes a free port; csvFolder holds the files the CSV routes serve.
        /// </summary>
        public HttpStandIn(string csvFolder = null, int port = 0)
        {
            Port = port != 0 ? port : GetFreePort();
            _csv = new CsvExports(csvFolder ?? Directory.GetCurrentDirectory());
            _listener.Prefixes.Add(BaseUrl + "/");
        }

        public int Port { get; }

        public string BaseUrl => "http://127.0.0.1:" + Port;

        public void Start()
        {
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (_listener.IsListening)
                _listener.Stop();
        }

        public void Dispose()
        {
            Stop();
            _listener.Close();
        }

        static int GetFreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = _listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            var rq = ctx.Request;
            string[] path = rq.Url.AbsolutePath.Trim('/').ToLowerInvariant().Split('/');
            Reply reply;
            try
            {
                if (path[0] == "foo" && rq.HttpMethod == "POST")
                    reply = FooService.Answer(path, ReadForm(rq));
                else if (rq.Url.AbsolutePath.ToLowerInvariant() == "/flighttracker/gate_fo.php")
                    reply = _csv.FlightTracker(rq.QueryString);
                else if (rq.Url.AbsolutePath.ToLowerInvariant() == "/smirak/api/flight/export")
                    reply = _csv.Smirak(rq.QueryString);
                else if (rq.Url.AbsolutePath.ToLowerInvariant() == "/pohoda/xml" && rq.HttpMethod == "POST")
                    reply = _mServer.Answer(rq.Headers["STW-Authorization"], rq.InputStream);
                else
                    reply = Reply.Text(404, "no route " + rq.HttpMethod + " " + rq.Url.AbsolutePath);
            }
            catch (Exception e)
            {
                reply = Reply.Text(500, e.Message);
            }

            var rs = ctx.Response;
            try
            {
                rs.StatusCode = reply.Status;
                rs.ContentType = reply.ContentType + "; charset=" + reply.Encoding.WebName;
                byte[] body = reply.Encoding.GetBytes(reply.Body);
                rs.ContentLength64 = body.Length;
                rs.OutputStream.Write(body, 0, body.Length);
                rs.Close();
            }
            catch (HttpListenerException)
            {
                // the client went away
            }
        }

        /// <summary>
        /// The application/x-www-form-urlencoded body that WebClient.UploadValues posts.
        /// </summary>
        static System.Collections.Specialized.NameValueCollection ReadForm(HttpListenerRequest rq)
        {
            var form = new System.Collections.Specialized.NameValueCollection();
            string body;
            using (var sr = new StreamReader(rq.InputStream, Encoding.UTF8))
                body = sr.ReadToEnd();
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = eq < 0 ? pair : pair.Substring(0, eq);
                string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
                form.Add(WebUtility.UrlDecode(name), WebUtility.UrlDecode(value));
            }
            return form;
        }
    }

    internal sealed class Reply
    {
        public int Status = 200;
        public string ContentType = "text/plain";
        public Encoding Encoding = Encoding.UTF8;
        public string Body = string.Empty;

        public static Reply Text(int status, string body)
        {
            return new Reply { Status = status, Body = body };
        }
    }
}
