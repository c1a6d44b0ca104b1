// Stand-in for the FO online service (FO.Online.ServiceCommunicator): POST {FooServiceUrl}/{action}/{OrganizationID}
// with the form fields secKey[, appYear, appVersion]. TestComm answers a ServiceResponse, Establish a
// SecurityResponse with a token made per request, in the XML that ServiceResponse.FromXml<T> reads
// (XmlSerializer form; the status is written as its number).
using System;
using System.Collections.Specialized;
using System.Xml.Linq;

namespace Stubs.Http
{
    internal static class FooService
    {
        // ServiceStatus numbers as the client's enum reads them
        const int OK = 1, SecurityError = 3, UnregisteredOrg = 5, WrongYear = 9;

        /// <summary>
        /// path is {"foo", action, organizationId}.
        /// </summary>
        public static Reply Answer(string[] path, NameValueCollection form)
        {
            string action = path.Length > 1 ? path[1] : string.Empty;
            if (action != "testcomm" && action != "establish")
                return Reply.Text(404, "unknown action " + action);

            string orgId = path.Length > 2 ? path[2] : string.Empty;
            string appYear = form["appYear"];
            int status = OK;
            string error = null;
            if (string.IsNullOrEmpty(orgId))
            {
                status = UnregisteredOrg;
                error = "No organization ID in the address.";
            }
            else if (string.IsNullOrEmpty(form["secKey"]))
            {
                status = SecurityError;
                error = "No security key (secKey) sent.";
            }
            else if (appYear != null && !int.TryParse(appYear, out _))
            {
                status = WrongYear;
                error = "appYear is not a year: " + appYear;
            }

            var root = new XElement(action == "establish" ? "SecurityResponse" : "ServiceResponse",
                new XElement("StatusInfo",
                    new XElement("Status", status),
                    new XElement("Description", error == null ? "OK" : error)),
                new XElement("Errors", error == null ? null : new XElement("string", error)),
                new XElement("TrainingFlightRecordsMap"));
            if (action == "establish" && status == OK)
                root.Add(new XElement("SecurityToken", Guid.NewGuid().ToString("N")));

            return new Reply
            {
                ContentType = "text/xml",
                Body = new XDeclaration("1.0", "utf-8", null) + Environment.NewLine + root
            };
        }
    }
}
