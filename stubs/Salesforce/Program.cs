// Stand-in for the Salesforce SOAP services: an HTTP server on 127.0.0.1 that answers the enterprise
// API (login, logout, getServerTimestamp, query, queryMore, create) and the metadata API (create,
// update, checkStatus) that the Salesforce plug-in 012 calls, over the data file Salesforce.xml.
// Login checks the user name, password and security token and gives a session and a server URL
// with "/c/" (the metadata API answers at the same URL with "/m/"); every other call needs a
// session. Queries evaluate the SOQL they are sent, created records and custom fields are saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace Salesforce
{
    internal static class Program
    {
        private const string Metadata = "http://soap.sforce.com/2006/04/metadata";
        private static readonly object lockObj = new object();
        private static readonly HashSet<string> sessions = new HashSet<string>();
        private static readonly Dictionary<string, List<XmlElement>> cursors = new Dictionary<string, List<XmlElement>>();
        private static readonly Dictionary<string, string> asyncErrors = new Dictionary<string, string>();
        private static XmlDocument data = new XmlDocument();
        private static string dataFile;
        private static string serverUrl;
        private static long lastId = DateTime.Now.Ticks % 1000000000000L;

        /// <summary>
        /// Arguments: the port (47290 when none is given), then the data file (Salesforce.xml beside
        /// this program when none is given). Typed command: quit.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 47290;
            dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Salesforce.xml");
            data.Load(dataFile);
            serverUrl = "http://127.0.0.1:" + port + "/services/Soap/c/15.0/00D000000000001";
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
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/services/Soap/c/15.0");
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
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement operation = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            XmlNode session = request.SelectSingleNode("/soap:Envelope/soap:Header/*[local-name()='SessionHeader']/*[local-name()='sessionId']", names);
            string response;
            int status = 200;
            try
            {
                lock (lockObj)
                {
                    if (operation.LocalName != "login" && (session == null || !sessions.Contains(session.InnerText)))
                        throw new ApplicationException("INVALID_SESSION_ID: Invalid Session ID found in SessionHeader: Illegal Session");
                    Console.WriteLine((operation.NamespaceURI == Metadata ? "metadata " : string.Empty) + operation.LocalName + " " + string.Join(" ", operation.ChildNodes.OfType<XmlElement>().Select(item => item.FirstChild is XmlElement ? item.FirstChild.InnerText : item.InnerText).Take(operation.LocalName == "login" ? 1 : 20)));
                    string result = operation.NamespaceURI == Metadata ? metadata(operation) : enterprise(operation);
                    response = string.Format("<{0}Response xmlns=\"{1}\">{2}</{0}Response>", operation.LocalName, operation.NamespaceURI, result);
                }
            }
            catch (ApplicationException exception)
            {
                Console.WriteLine("fault " + exception.Message);
                status = 500;
                // Faults carry soapenv:Client as faultcode and put the code only in the
                // faultstring. Salesforce's own faults give the code as the faultcode, such as
                // sf:INVALID_SESSION_ID, and add a detail element.
                response = "<soapenv:Fault><faultcode>soapenv:Client</faultcode><faultstring>" + SecurityElement.Escape(exception.Message) + "</faultstring></soapenv:Fault>";
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><soapenv:Body>" + response + "</soapenv:Body></soapenv:Envelope>");
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string enterprise(XmlElement operation)
        {
            switch (operation.LocalName)
            {
                case "login":
                    string userName = child(operation, "username"), password = child(operation, "password");
                    if (data.DocumentElement.SelectNodes("User").Cast<XmlElement>().All(user => user.GetAttribute("Name") != userName || user.GetAttribute("Password") + user.GetAttribute("SecurityToken") != password))
                        throw new ApplicationException("INVALID_LOGIN: Invalid username, password, security token; or user locked out.");
                    string sessionId = Guid.NewGuid().ToString("N");
                    // Sessions never expire in this stub, unlike Salesforce, where a session ends
                    // after its inactivity timeout.
                    sessions.Add(sessionId);
                    // The login result carries only serverUrl and sessionId; Salesforce's login
                    // result also has metadataServerUrl, userId, passwordExpired and userInfo.
                    return "<result><serverUrl>" + serverUrl + "</serverUrl><sessionId>" + sessionId + "</sessionId></result>";
                case "logout":
                    // logout leaves the session valid in this stub, unlike Salesforce, which ends
                    // the session.
                    return string.Empty;
                case "getServerTimestamp":
                    return "<result><timestamp>" + XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc) + "</timestamp></result>";
                case "query":
                    return page(new Soql(child(operation, "queryString")).Run(data));
                case "queryMore":
                    List<XmlElement> rest;
                    if (!cursors.TryGetValue(child(operation, "queryLocator"), out rest))
                        throw new ApplicationException("INVALID_QUERY_LOCATOR: invalid query locator");
                    cursors.Remove(child(operation, "queryLocator"));
                    return page(rest);
                case "create":
                    return string.Concat(operation.ChildNodes.Cast<XmlElement>().Select(create));
            }
            throw new ApplicationException("UNKNOWN_EXCEPTION: no operation " + operation.LocalName);
        }

        /// <summary>
        /// One batch of the records, and a locator for the rest when there is a rest.
        /// </summary>
        private static string page(List<XmlElement> records)
        {
            // The batch size comes only from the data file's QueryBatchSize attribute, and a
            // QueryOptions header sent by the caller is not read, whereas Salesforce takes its
            // batchSize into account.
            int batchSize = Convert.ToInt32(data.DocumentElement.GetAttribute("QueryBatchSize"));
            StringBuilder result = new StringBuilder("<result><done>" + (records.Count <= batchSize ? "true" : "false") + "</done>");
            if (records.Count > batchSize)
            {
                string locator = Guid.NewGuid().ToString("N");
                cursors[locator] = records.Skip(batchSize).ToList();
                result.Append("<queryLocator>" + locator + "</queryLocator>");
            }
            foreach (XmlElement record in records.Take(batchSize))
            {
                result.Append("<records xsi:type=\"" + record.Name + "\">");
                foreach (XmlAttribute field in record.Attributes)
                    result.Append("<" + field.Name + ">" + SecurityElement.Escape(field.Value) + "</" + field.Name + ">");
                result.Append("</records>");
            }
            return result.Append("<size>" + records.Count + "</size></result>").ToString();
        }

        /// <summary>
        /// A Contact needs a LastName, an Account a Name; any other object is taken as sent.
        /// </summary>
        private static string create(XmlElement sObject)
        {
            string type = sObject.GetAttribute("type", "http://www.w3.org/2001/XMLSchema-instance");
            type = type.Substring(type.IndexOf(':') + 1);
            XmlElement record = data.CreateElement(type);
            // Types other than Account, Contact and Lead all get the Task prefix 00T, and every Id
            // ends in a fixed AAA, whereas Salesforce derives the last three characters of an
            // 18-character Id from the case of the first fifteen.
            record.SetAttribute("Id", (type == "Account" ? "001" : type == "Contact" ? "003" : type == "Lead" ? "00Q" : "00T") + (++lastId).ToString("D12") + "AAA");
            foreach (XmlElement field in sObject.ChildNodes.OfType<XmlElement>())
                record.SetAttribute(field.LocalName, field.InnerText);
            // A Lead is taken as sent here, though Salesforce requires LastName and Company for a
            // Lead.
            string required = type == "Contact" ? "LastName" : type == "Account" ? "Name" : null;
            if (required != null && string.IsNullOrEmpty(record.GetAttribute(required)))
                return "<result><errors><message>Required fields are missing: [" + required + "]</message><statusCode>REQUIRED_FIELD_MISSING</statusCode></errors><success>false</success></result>";
            data.DocumentElement.AppendChild(record);
            save();
            return "<result><id>" + record.GetAttribute("Id") + "</id><success>true</success></result>";
        }

        /// <summary>
        /// create and update record the custom fields at once; checkStatus then tells how each went.
        /// A field that exists already can't be created again.
        /// </summary>
        private static string metadata(XmlElement operation)
        {
            StringBuilder results = new StringBuilder();
            foreach (XmlElement item in operation.ChildNodes.OfType<XmlElement>())
            {
                string id = Guid.NewGuid().ToString("N").Substring(0, 18), error = null;
                if (operation.LocalName == "checkStatus")
                {
                    id = item.InnerText;
                    asyncErrors.TryGetValue(id, out error);
                    results.Append("<result><done>true</done><id>" + id + "</id>" + (error == null ? "<state>Completed</state>" : "<message>" + error + "</message><state>Error</state><statusCode>DUPLICATE_DEVELOPER_NAME</statusCode>") + "</result>");
                    continue;
                }
                XmlElement field = operation.LocalName == "update" ? element(item, "metadata") : item;
                string fullName = operation.LocalName == "update" ? child(item, "currentName") : child(field, "fullName");
                XmlElement stored = data.DocumentElement.SelectNodes("CustomField").Cast<XmlElement>().FirstOrDefault(custom => custom.GetAttribute("fullName") == fullName);
                if (stored != null && operation.LocalName == "create")
                    asyncErrors[id] = "There is already a field named " + fullName + ".";
                else
                {
                    if (stored == null)
                        stored = (XmlElement)data.DocumentElement.AppendChild(data.CreateElement("CustomField"));
                    foreach (XmlElement property in field.ChildNodes.OfType<XmlElement>())
                        stored.SetAttribute(property.LocalName, property.InnerText);
                    save();
                }
                results.Append("<result><done>false</done><id>" + id + "</id><secondsToWait>0</secondsToWait><state>InProgress</state></result>");
            }
            return results.ToString();
        }

        private static string child(XmlElement parent, string name)
        {
            XmlElement found = element(parent, name);
            return found == null ? null : found.InnerText;
        }

        private static XmlElement element(XmlElement parent, string name)
        {
            return parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(node => node.LocalName == name);
        }

        private static void save()
        {
            data.Save(dataFile + ".tmp");
            File.Replace(dataFile + ".tmp", dataFile, null);
        }
    }
}
