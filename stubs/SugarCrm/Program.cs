// Stand-in for a SugarCRM site's SOAP service: an HTTP server on 127.0.0.1 that answers, at any path
// ending in soap.php, the rpc/encoded operations that the SugarCRM plug-in 013 sends (login, logout,
// get_user_id, get_entry_list, set_entry), over the data file SugarCrm.xml. Login takes a user's
// password or its MD5 hash and gives a session that every other call needs. get_entry_list evaluates
// the where clause it is sent and answers the selected fields; set_entry creates or updates a record
// and saves the file. Errors are answered in the result's error, as SugarCRM does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace SugarCrm
{
    internal static class Program
    {
        /// <summary>
        /// Only these four modules exist here; any other SugarCRM module, such as Opportunities, is
        /// answered with error 20.
        /// </summary>
        private static readonly string[] modules = { "Accounts", "Calls", "Contacts", "Leads" };
        private static readonly object lockObj = new object();
        private static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private static XmlDocument data = new XmlDocument();
        private static string dataFile;

        /// <summary>
        /// Arguments: the port (47300 when none is given), then the data file (SugarCrm.xml beside
        /// this program when none is given). Typed command: quit.
        /// </summary>
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? Convert.ToInt32(args[0]) : 47300;
            dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SugarCrm.xml");
            data.Load(dataFile);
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
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/sugarcrm/soap.php");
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
            // A GET, such as one for soap.php?wsdl, gets 404 here, whereas SugarCRM's soap.php
            // serves its WSDL.
            if (!context.Request.Url.AbsolutePath.EndsWith("/soap.php") || context.Request.HttpMethod != "POST")
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNamespaceManager names = new XmlNamespaceManager(request.NameTable);
            names.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
            XmlElement operation = (XmlElement)request.SelectSingleNode("/soap:Envelope/soap:Body/*", names);
            string result;
            lock (lockObj)
            {
                Console.WriteLine(describe(operation));
                result = run(operation);
            }
            byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><SOAP-ENV:Envelope SOAP-ENV:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:SOAP-ENV=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:SOAP-ENC=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:tns=\"http://www.sugarcrm.com/sugarcrm\"><SOAP-ENV:Body><ns1:" + operation.LocalName + "Response xmlns:ns1=\"http://www.sugarcrm.com/sugarcrm\">" + result + "</ns1:" + operation.LocalName + "Response></SOAP-ENV:Body></SOAP-ENV:Envelope>");
            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static string run(XmlElement operation)
        {
            string session = child(operation, "session"), module = child(operation, "module_name");
            if (operation.LocalName == "login")
            {
                XmlElement userAuth = argument(operation, "user_auth");
                string password = child(userAuth, "password");
                XmlElement user = data.DocumentElement.SelectNodes("User").Cast<XmlElement>().FirstOrDefault(item => item.GetAttribute("user_name") == child(userAuth, "user_name") && (password == item.GetAttribute("password") || password == md5(item.GetAttribute("password"))));
                if (user == null)
                    return setEntryResult("-1", error("10", "Invalid Login", "Login attempt failed please check the username and password"));
                string id = Guid.NewGuid().ToString("N");
                // Sessions last until logout in this stub; SugarCRM's sessions end when the PHP
                // session times out.
                sessions[id] = user.GetAttribute("id");
                return setEntryResult(id, error("0", "No Error", "No Error"));
            }
            if (operation.LocalName == "get_user_id")
                return "<return xsi:type=\"xsd:string\">" + (sessions.ContainsKey(session) ? sessions[session] : "-1") + "</return>";
            if (operation.LocalName == "logout")
                return sessions.Remove(session) ? error("0", "No Error", "No Error", "return") : error("11", "Invalid Session ID", "The session ID is invalid", "return");
            string failure = !sessions.ContainsKey(session) ? error("11", "Invalid Session ID", "The session ID is invalid") :
                !modules.Contains(module) ? error("20", "Module Does Not Exist", "This module is not available on this server") : null;
            switch (operation.LocalName)
            {
                case "get_entry_list":
                    return failure == null ? entryList(operation, module) : emptyList(failure);
                case "set_entry":
                    return failure == null ? setEntry(operation, module) : setEntryResult("-1", failure);
            }
            return setEntryResult("-1", error("1000", "Unknown Operation", "No operation " + operation.LocalName));
        }

        /// <summary>
        /// The records of the module that meet the where clause, from offset on, at most
        /// max_results of them, each with the selected fields (all when none are selected).
        /// </summary>
        private static string entryList(XmlElement operation, string module)
        {
            List<XmlElement> records;
            try
            {
                Where where = new Where(child(operation, "query"), module.ToLowerInvariant());
                records = data.DocumentElement.SelectNodes(module).Cast<XmlElement>().Where(where.Matches).ToList();
            }
            catch (ApplicationException exception)
            {
                return emptyList(error("40", "Invalid Query", exception.Message));
            }
            // A max_results of 0 or less gives an empty page here, whereas SugarCRM falls back to
            // its default page size.
            int offset = Convert.ToInt32(child(operation, "offset")), maxResults = Convert.ToInt32(child(operation, "max_results"));
            List<string> selected = argument(operation, "select_fields").ChildNodes.OfType<XmlElement>().Select(item => resolve(item).InnerText).ToList();
            // The order_by and deleted arguments that SugarCRM takes are not read here, so records
            // come back in data-file order.
            List<XmlElement> page = records.Skip(offset).Take(maxResults).ToList();
            StringBuilder result = new StringBuilder("<return xsi:type=\"tns:get_entry_list_result\"><result_count xsi:type=\"xsd:int\">" + page.Count + "</result_count><next_offset xsi:type=\"xsd:int\">" + (offset + page.Count) + "</next_offset>");
            result.Append("<entry_list xsi:type=\"SOAP-ENC:Array\" SOAP-ENC:arrayType=\"tns:entry_value[" + page.Count + "]\">");
            foreach (XmlElement record in page)
            {
                IEnumerable<string> fields = selected.Count > 0 ? selected : record.Attributes.Cast<XmlAttribute>().Select(attribute => attribute.Name);
                result.Append("<item xsi:type=\"tns:entry_value\">" + text("id", record.GetAttribute("id")) + text("module_name", module) + "<name_value_list xsi:type=\"SOAP-ENC:Array\" SOAP-ENC:arrayType=\"tns:name_value[" + fields.Count() + "]\">");
                foreach (string field in fields)
                    result.Append("<item xsi:type=\"tns:name_value\">" + text("name", field) + text("value", record.GetAttribute(field)) + "</item>");
                result.Append("</name_value_list></item>");
            }
            return result.Append("</entry_list>" + error("0", "No Error", "No Error") + "</return>").ToString();
        }

        /// <summary>
        /// A known id updates that record; otherwise a record with a new id is added.
        /// </summary>
        private static string setEntry(XmlElement operation, string module)
        {
            Dictionary<string, string> fields = argument(operation, "name_value_list").ChildNodes.OfType<XmlElement>().Select(resolve).ToDictionary(item => child(item, "name"), item => child(item, "value"));
            XmlElement record = fields.ContainsKey("id") ? data.DocumentElement.SelectNodes(module).Cast<XmlElement>().FirstOrDefault(item => item.GetAttribute("id") == fields["id"]) : null;
            if (record == null)
            {
                record = (XmlElement)data.DocumentElement.AppendChild(data.CreateElement(module));
                record.SetAttribute("id", Guid.NewGuid().ToString());
            }
            foreach (KeyValuePair<string, string> field in fields.Where(field => field.Key != "id"))
                record.SetAttribute(field.Key, field.Value);
            data.Save(dataFile + ".tmp");
            File.Replace(dataFile + ".tmp", dataFile, null);
            return setEntryResult(record.GetAttribute("id"), error("0", "No Error", "No Error"));
        }

        private static string describe(XmlElement operation)
        {
            switch (operation.LocalName)
            {
                case "login":
                    return "login " + child(argument(operation, "user_auth"), "user_name") + (Regex.IsMatch(child(argument(operation, "user_auth"), "password"), "^[0-9a-f]{32}$") ? " with an MD5 hash" : " with a plain password");
                case "get_entry_list":
                    return "get_entry_list " + child(operation, "module_name") + " " + child(operation, "query");
                case "set_entry":
                    return "set_entry " + child(operation, "module_name") + " " + string.Join(" ", argument(operation, "name_value_list").ChildNodes.OfType<XmlElement>().Select(resolve).Select(item => child(item, "name") + "=" + child(item, "value")));
            }
            return operation.LocalName;
        }

        private static string emptyList(string error)
        {
            return "<return xsi:type=\"tns:get_entry_list_result\"><result_count xsi:type=\"xsd:int\">0</result_count><next_offset xsi:type=\"xsd:int\">0</next_offset>" + error + "</return>";
        }

        private static string setEntryResult(string id, string error)
        {
            return "<return xsi:type=\"tns:set_entry_result\">" + text("id", id) + error + "</return>";
        }

        private static string error(string number, string name, string description, string element = "error")
        {
            return "<" + element + " xsi:type=\"tns:error_value\">" + text("number", number) + text("name", name) + text("description", description) + "</" + element + ">";
        }

        private static string text(string name, string value)
        {
            return "<" + name + " xsi:type=\"xsd:string\">" + SecurityElement.Escape(value) + "</" + name + ">";
        }

        private static string md5(string password)
        {
            using (MD5 hash = MD5.Create())
                return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "").ToLowerInvariant();
        }

        /// <summary>
        /// The named argument of a call, or the multi-reference element that it points at.
        /// </summary>
        private static XmlElement argument(XmlElement parent, string name)
        {
            XmlElement found = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(node => node.LocalName == name);
            return found == null ? null : resolve(found);
        }

        private static XmlElement resolve(XmlElement element)
        {
            string href = element.GetAttribute("href");
            return href.StartsWith("#") ? element.OwnerDocument.SelectNodes("//*[@id]").Cast<XmlElement>().First(node => node.GetAttribute("id") == href.Substring(1)) : element;
        }

        private static string child(XmlElement parent, string name)
        {
            XmlElement found = argument(parent, name);
            return found == null ? string.Empty : found.InnerText;
        }
    }
}
