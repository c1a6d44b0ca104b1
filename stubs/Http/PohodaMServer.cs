// Stand-in for POHODA's mServer (FO.POHODA.XML.MServer): reads the dataPack posted to {MServerUrl}/xml and
// answers a responsePack (Windows-1250) with one responsePackItem per dataPackItem, as ResponsePack.Parse
// reads it: state, id, and for each created document producedDetails with its id and number. Documents
// are numbered per agenda by counters of this instance; a contract takes the number series its
// contractDesc/number/ids names. It keeps no documents: POHODA's databases are not written.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Stubs.Http
{
    internal sealed class PohodaMServer
    {
        static readonly XNamespace Dat = "http://www.stormware.cz/schema/version_2/data.xsd";
        static readonly XNamespace Rsp = "http://www.stormware.cz/schema/version_2/response.xsd";
        static readonly XNamespace Rdc = "http://www.stormware.cz/schema/version_2/documentresponse.xsd";

        // the agendas FO sends and the number series used when the request names none
        static readonly Dictionary<string, string> Series = new Dictionary<string, string> { { "contract", "ZAK" }, { "vydejka", "VY" } };

        readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        readonly Dictionary<string, int> _numbers = new Dictionary<string, int>();

        public Reply Answer(string authorization, Stream body)
        {
            XElement pack = XDocument.Load(body).Root;
            var resp = new XElement(Rsp + "responsePack", new XAttribute(XNamespace.Xmlns + "rsp", Rsp),
                new XAttribute(XNamespace.Xmlns + "rdc", Rdc), new XAttribute("version", "2.0"),
                new XAttribute("id", (string)pack.Attribute("id") ?? string.Empty));

            string error = null;
            // Any non-empty STW-Authorization passes here, and the ico attribute only has to be
            // present. POHODA's mServer instead checks the user name and password that the header
            // carries, and it answers only for the accounting unit whose ico the dataPack names.
            if (pack.Name != Dat + "dataPack")
                error = "not a dataPack: " + pack.Name;
            else if (string.IsNullOrEmpty(authorization))
                error = "no STW-Authorization";
            else if (string.IsNullOrEmpty((string)pack.Attribute("ico")))
                error = "no ico";
            else
            {
                lock (_ids)
                {
                    foreach (XElement item in pack.Elements(Dat + "dataPackItem"))
                        resp.Add(AnswerItem(item));
                }
                if (resp.Elements().Any(i => (string)i.Attribute("state") != "ok"))
                    error = "some items failed";
            }
            resp.Add(new XAttribute("state", error == null ? "ok" : "error"));
            if (error != null)
                resp.Add(new XAttribute("note", error));

            var enc = Encoding.GetEncoding("Windows-1250");
            return new Reply
            {
                ContentType = "text/xml",
                Encoding = enc,
                Body = new XDeclaration("1.0", enc.WebName, null) + "\n" + resp
            };
        }

        XElement AnswerItem(XElement item)
        {
            var answer = new XElement(Rsp + "responsePackItem", new XAttribute("version", "2.0"),
                new XAttribute("id", (string)item.Attribute("id") ?? string.Empty));
            XElement doc = item.Elements().FirstOrDefault();
            if (doc == null || !Series.ContainsKey(doc.Name.LocalName))
            {
                answer.Add(new XAttribute("state", "error"),
                    new XAttribute("note", doc == null ? "empty dataPackItem" : "agenda not served: " + doc.Name.LocalName));
                return answer;
            }

            string agenda = doc.Name.LocalName;
            string series = doc.Elements().Elements().Where(e => e.Name.LocalName == "number")
                .Elements().Where(e => e.Name.LocalName == "ids").Select(e => e.Value).FirstOrDefault();
            if (string.IsNullOrEmpty(series))
                series = Series[agenda];
            int id = Next(_ids, agenda);
            int number = Next(_numbers, agenda + "/" + series);

            answer.Add(new XAttribute("state", "ok"),
                new XElement(Rdc + "producedDetails",
                    new XElement(Rdc + "id", id),
                    new XElement(Rdc + "number", series + number.ToString("0000"))));
            return answer;
        }

        static int Next(Dictionary<string, int> counters, string key)
        {
            counters.TryGetValue(key, out int n);
            counters[key] = ++n;
            return n;
        }
    }
}
