// Stand-in for a Microsoft Dynamics CRM 4.0 server: an HTTP server on 127.0.0.1 that answers the SOAP
// calls of the plug-in 009 over the data file DynamicsCrm.xml. The on-premise discovery service
// (/MSCRMServices/2007/AD/CrmDiscoveryService.asmx) asks for the user by HTTP Basic authentication and
// lists the organizations; the Internet-facing one (/MSCRMServices/2007/SPLA/...) checks the user in
// the request and issues tickets. The CRM service (/MSCRMServices/2007/CrmService.asmx) takes the
// token of either kind and answers RetrieveMultiple, evaluating the query's conditions (Equal, Like
// with % and _, joined by Or or And), and Create, which stores the record.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace DynamicsCrm
{
    /// <summary>
    /// Each request is read on the listener thread and answered on a thread-pool thread, and one
    /// lock serializes every answer, so the data document and the ticket table change for only one
    /// request at a time. A RetrieveMultiple query is matched against the records in memory, and a
    /// Create is written back to the data file at once.
    /// </summary>
    internal static class Program
    {
        private const string Discovery = "http://schemas.microsoft.com/crm/2007/CrmDiscoveryService";
        private const string WebServices = "http://schemas.microsoft.com/crm/2007/WebServices";
        private static readonly string[] entities = { "account", "contact", "lead", "phonecall" };
        private static readonly object lockObj = new object();
        private static readonly Dictionary<string, string> tickets = new Dictionary<string, string>();
        private static XmlDocument data = new XmlDocument();
        private static string dataFile;
        private static string serviceUrl;

        /// <summary>
        /// Arguments: the port (47310 when none is given), then the data file (DynamicsCrm.xml
        /// beside this program when none is given). Typed command: quit.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 47310;
            dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DynamicsCrm.xml");
            data.Load(dataFile);
            serviceUrl = "http://127.0.0.1:" + port + "/MSCRMServices/2007/CrmService.asmx";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = listener.GetContext();
                    }
                    catch (HttpListenerException)
                    {
                        break;
                    }
                    ThreadPool.QueueUserWorkItem(state => answer(context));
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/MSCRMServices/2007/");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                    Console.WriteLine("Commands: quit");
            }
            listener.Stop();
        }

        private static void answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlElement operation = (XmlElement)request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Body']/*");
            XmlElement token = (XmlElement)request.SelectSingleNode("/*[local-name()='Envelope']/*[local-name()='Header']/*[local-name()='CrmAuthenticationToken']");
            string response;
            int status = 200;
            try
            {
                lock (lockObj)
                {
                    // On-premise calls carry no user in the request: they name it over HTTP.
                    if ((path.EndsWith("/AD/CrmDiscoveryService.asmx") || (path.EndsWith("/CrmService.asmx") && child(token, "AuthenticationType") == "0")) && basicUser(context) == null)
                    {
                        // Real on-premise CRM asks for integrated Windows authentication (NTLM or
                        // Negotiate); this stub asks for HTTP Basic instead and checks the
                        // password against the User elements of the data file.
                        Console.WriteLine("401 " + path);
                        context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Microsoft Dynamics CRM\"");
                        context.Response.StatusCode = 401;
                        context.Response.Close();
                        return;
                    }
                    if (path.EndsWith("/CrmDiscoveryService.asmx"))
                        response = "<ExecuteResponse xmlns=\"" + Discovery + "\">" + discover(element(operation, "Request"), path.Contains("/SPLA/")) + "</ExecuteResponse>";
                    else if (path.EndsWith("/CrmService.asmx"))
                        response = service(operation, organization(token, context));
                    else
                        throw new ApplicationException("No service at " + path);
                }
            }
            catch (ApplicationException exception)
            {
                Console.WriteLine("fault " + exception.Message);
                status = 500;
                response = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(exception.Message) + "</faultstring></soap:Fault>";
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body>" + response + "</soap:Body></soap:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The user of an HTTP Basic authorization whose password is right, as domain\name or name.
        /// </summary>
        private static XmlElement basicUser(HttpListenerContext context)
        {
            string authorization = context.Request.Headers["Authorization"];
            if (authorization == null || !authorization.StartsWith("Basic "))
                return null;
            string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))).Split(new char[] { ':' }, 2);
            return user(credentials[0], credentials.Length > 1 ? credentials[1] : string.Empty);
        }

        private static XmlElement user(string userId, string password)
        {
            return data.DocumentElement.SelectNodes("User").Cast<XmlElement>().FirstOrDefault(item => (userId == item.GetAttribute("Domain") + "\\" + item.GetAttribute("Name") || userId == item.GetAttribute("Name")) && password == item.GetAttribute("Password"));
        }

        /// <summary>
        /// Every organization for a known user; a ticket for a known user and organization.
        /// </summary>
        private static string discover(XmlElement request, bool isInternetFacing)
        {
            string type = request.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
            type = type.Substring(type.IndexOf(':') + 1);
            Console.WriteLine((isInternetFacing ? "SPLA " : "AD ") + type + " " + child(request, "UserId") + " " + child(request, "OrganizationName"));
            if (isInternetFacing && user(child(request, "UserId"), child(request, "Password")) == null)
                throw new ApplicationException("The user name or the password is wrong.");
            if (type == "RetrieveOrganizationsRequest")
                return "<ExecuteResult xsi:type=\"RetrieveOrganizationsResponse\"><OrganizationDetails>" + string.Concat(data.DocumentElement.SelectNodes("Organization").Cast<XmlElement>().Select(item =>
                    "<OrganizationDetail><OrganizationName>" + SecurityElement.Escape(item.GetAttribute("Name")) + "</OrganizationName><CrmServiceUrl>" + serviceUrl + "</CrmServiceUrl></OrganizationDetail>")) + "</OrganizationDetails></ExecuteResult>";
            if (type != "RetrieveCrmTicketRequest" || !isInternetFacing || organizationElement(child(request, "OrganizationName")) == null)
                throw new ApplicationException("No ticket for the organization " + child(request, "OrganizationName"));
            string ticket = Guid.NewGuid().ToString("N");
            tickets[ticket] = child(request, "OrganizationName");
            // The reported expiration is never checked here, and a ticket stays valid until the
            // program quits; real CRM rejects a ticket once it has expired.
            return "<ExecuteResult xsi:type=\"RetrieveCrmTicketResponse\"><CrmTicket>" + ticket + "</CrmTicket><ExpirationDate>" + DateTime.UtcNow.AddHours(8).ToString("s") + "</ExpirationDate></ExecuteResult>";
        }

        /// <summary>
        /// The organization the token names: an Active Directory token needs the HTTP user, an IFD
        /// one a ticket issued for that organization.
        /// </summary>
        private static XmlElement organization(XmlElement token, HttpListenerContext context)
        {
            string name = child(token, "OrganizationName"), ticket = child(token, "CrmTicket");
            if (child(token, "AuthenticationType") == "2" && (!tickets.ContainsKey(ticket) || tickets[ticket] != name))
                throw new ApplicationException("The CRM ticket is not valid for the organization " + name);
            if (child(token, "AuthenticationType") != "0" && child(token, "AuthenticationType") != "2")
                throw new ApplicationException("No authentication token");
            XmlElement found = organizationElement(name);
            if (found == null)
                throw new ApplicationException("The organization " + name + " does not exist");
            return found;
        }

        private static XmlElement organizationElement(string name)
        {
            return data.DocumentElement.SelectNodes("Organization").Cast<XmlElement>().FirstOrDefault(item => item.GetAttribute("Name") == name);
        }

        private static string service(XmlElement operation, XmlElement organization)
        {
            if (operation.LocalName == "RetrieveMultiple")
            {
                XmlElement query = element(operation, "query");
                string entityName = child(query, "EntityName");
                // Only these four entity names exist in this stub; real CRM also has many other
                // entities, such as opportunity and incident, and here any of them gets a fault.
                if (!entities.Contains(entityName))
                    throw new ApplicationException("The entity " + entityName + " does not exist");
                XmlElement criteria = element(query, "Criteria");
                bool isOr = child(criteria, "FilterOperator") == "Or";
                List<Func<XmlElement, bool>> conditions = element(criteria, "Conditions").ChildNodes.OfType<XmlElement>().Select(condition).ToList();
                List<string> columns = element(element(query, "ColumnSet"), "Attributes").ChildNodes.OfType<XmlElement>().Select(item => item.InnerText).ToList();
                List<XmlElement> found = organization.SelectNodes(entityName).Cast<XmlElement>().Where(record => isOr ? conditions.Any(test => test(record)) : conditions.All(test => test(record))).ToList();
                Console.WriteLine("RetrieveMultiple " + entityName + " " + string.Join(isOr ? " Or " : " And ", element(criteria, "Conditions").ChildNodes.OfType<XmlElement>().Select(item => child(item, "AttributeName") + " " + child(item, "Operator") + " " + element(item, "Values").InnerText)) + ": " + found.Count);
                return "<RetrieveMultipleResponse xmlns=\"" + WebServices + "\"><RetrieveMultipleResult xmlns:ws=\"http://schemas.microsoft.com/crm/2006/WebServices\" xmlns:e=\"" + WebServices + "\"><ws:EntityName>" + entityName + "</ws:EntityName><ws:BusinessEntities>" +
                    string.Concat(found.Select(record => "<ws:BusinessEntity xsi:type=\"e:" + entityName + "\">" + string.Concat(columns.Where(record.HasAttribute).Select(column => field(organization, record, column))) + "</ws:BusinessEntity>")) + "</ws:BusinessEntities></RetrieveMultipleResult></RetrieveMultipleResponse>";
            }
            if (operation.LocalName == "Create")
            {
                XmlElement entity = element(operation, "entity");
                string entityName = entity.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
                entityName = entityName.Substring(entityName.IndexOf(':') + 1);
                if (!entities.Contains(entityName))
                    throw new ApplicationException("The entity " + entityName + " does not exist");
                XmlElement record = (XmlElement)organization.AppendChild(data.CreateElement(entityName));
                string id = Guid.NewGuid().ToString();
                record.SetAttribute(entityName + "id", id);
                // Every child of the entity is stored as given, with no check against the entity's
                // attributes; real CRM gives a fault for an attribute that the entity does not
                // define.
                foreach (XmlElement value in entity.ChildNodes.OfType<XmlElement>())
                {
                    record.SetAttribute(value.LocalName, value.InnerText);
                    if (value.HasAttribute("type"))
                        record.SetAttribute(value.LocalName + "type", value.GetAttribute("type"));
                }
                Console.WriteLine("Create " + entityName + " " + string.Join(" ", record.Attributes.Cast<XmlAttribute>().Select(attribute => attribute.Name + "=" + attribute.Value)));
                data.Save(dataFile + ".tmp");
                File.Replace(dataFile + ".tmp", dataFile, null);
                return "<CreateResponse xmlns=\"" + WebServices + "\"><CreateResult>" + id + "</CreateResult></CreateResponse>";
            }
            throw new ApplicationException("No operation " + operation.LocalName);
        }

        /// <summary>
        /// Equal compares the text (an id without its braces); Like takes % and _. Both ignore
        /// case, as the database does.
        /// </summary>
        private static Func<XmlElement, bool> condition(XmlElement expression)
        {
            string attribute = child(expression, "AttributeName"), value = element(expression, "Values").InnerText.Trim('{', '}');
            // Only % and _ act as wildcards here; SQL LIKE, which real CRM uses, also reads [ ] as
            // a set of characters, while this stub matches brackets literally.
            string pattern = "^" + (child(expression, "Operator") == "Like" ? Regex.Escape(value).Replace("%", ".*").Replace("_", ".") : Regex.Escape(value)) + "$";
            // Real CRM supports many other condition operators, such as NotEqual, Null and In;
            // this stub gives a fault for any operator but Equal and Like.
            if (child(expression, "Operator") != "Like" && child(expression, "Operator") != "Equal")
                throw new ApplicationException("The operator " + child(expression, "Operator") + " is not supported");
            return record => record.HasAttribute(attribute) && Regex.IsMatch(record.GetAttribute(attribute), pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// A parent customer is written with its entity's type and name.
        /// </summary>
        private static string field(XmlElement organization, XmlElement record, string column)
        {
            string value = SecurityElement.Escape(record.GetAttribute(column)), type = record.GetAttribute(column + "type");
            if (type.Length == 0)
                return "<e:" + column + ">" + value + "</e:" + column + ">";
            XmlElement parent = organization.SelectNodes(type).Cast<XmlElement>().FirstOrDefault(item => item.GetAttribute(type + "id") == record.GetAttribute(column));
            return "<e:" + column + " type=\"" + type + "\" name=\"" + SecurityElement.Escape(parent == null ? string.Empty : parent.GetAttribute("name")) + "\">" + value + "</e:" + column + ">";
        }

        private static XmlElement element(XmlElement parent, string name)
        {
            return parent == null ? null : parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(node => node.LocalName == name);
        }

        private static string child(XmlElement parent, string name)
        {
            XmlElement found = element(parent, name);
            return found == null ? string.Empty : found.InnerText;
        }
    }
}
