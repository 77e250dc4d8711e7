/*
 * Client proxy and message types for the SugarCRM SOAP operations the session uses. Each method
 * packs its arguments, in parameter order, into Invoke. Invoke sends an rpc/encoded request under
 * the SugarCRM namespace and hands back the decoded return element as results[0]. The data classes
 * map onto the SOAP types through public fields named as on the wire. Results carry an
 * error_value, which callers pass to SugarCrmSession.CheckError.
 */
namespace SOLLAVEX.CRM.SugarCRM {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The SugarCRM SOAP service (soap.php, rpc/encoded), with the operations the session calls.
    /// Every call but login is written to the log through ClientSoapLogger; the login carries the
    /// password.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="sugarsoapBinding", Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class sugarsoap : SoapHttpClientProtocol {

        [SoapRpcMethodAttribute("http://www.sugarcrm.com/sugarcrm/login", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: SoapElementAttribute("return")]
        public set_entry_result login(user_auth user_auth, string application_name) {
            // results[0] is the element named return; its id is the session id that later calls
            // pass as session.
            object[] results = this.Invoke("login", new object[] {
                        user_auth,
                        application_name});
            return ((set_entry_result)(results[0]));
        }

        [ClientSoapLogger]
        [SoapRpcMethodAttribute("http://www.sugarcrm.com/sugarcrm/logout", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: SoapElementAttribute("return")]
        public error_value logout(string session) {
            object[] results = this.Invoke("logout", new object[] {
                        session});
            return ((error_value)(results[0]));
        }

        [ClientSoapLogger]
        [SoapRpcMethodAttribute("http://www.sugarcrm.com/sugarcrm/get_user_id", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: SoapElementAttribute("return")]
        public string get_user_id(string session) {
            object[] results = this.Invoke("get_user_id", new object[] {
                        session});
            return ((string)(results[0]));
        }

        /// <summary>
        /// AbsLookupInfo.Lookup passes an empty order_by, offset 0, its getColumns list, at most 20
        /// results and deleted 0.
        /// </summary>
        [ClientSoapLogger]
        [SoapRpcMethodAttribute("http://www.sugarcrm.com/sugarcrm/get_entry_list", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: SoapElementAttribute("return")]
        public get_entry_list_result get_entry_list(string session, string module_name, string query, string order_by, int offset, string[] select_fields, int max_results, int deleted) {
            // The array must keep the method's parameter order, since Invoke maps the values to
            // SOAP parameters by position.
            object[] results = this.Invoke("get_entry_list", new object[] {
                        session,
                        module_name,
                        query,
                        order_by,
                        offset,
                        select_fields,
                        max_results,
                        deleted});
            return ((get_entry_list_result)(results[0]));
        }

        [ClientSoapLogger]
        [SoapRpcMethodAttribute("http://www.sugarcrm.com/sugarcrm/set_entry", RequestNamespace="http://www.sugarcrm.com/sugarcrm", ResponseNamespace="http://www.sugarcrm.com/sugarcrm")]
        [return: SoapElementAttribute("return")]
        public set_entry_result set_entry(string session, string module_name, name_value[] name_value_list) {
            // The session writes Contacts and Calls records through this; result.id is the new
            // record's id, which is used for its DetailView URL.
            object[] results = this.Invoke("set_entry", new object[] {
                        session,
                        module_name,
                        name_value_list});
            return ((set_entry_result)(results[0]));
        }
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class user_auth {
        public string user_name;
        /// <summary>
        /// Holds the lower-case MD5 hex of the password, or the password itself when
        /// SendPassworkInPlainText is True.
        /// </summary>
        public string password;
        public string version;
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class error_value {
        /// <summary>
        /// To CheckError, a number of "0", empty or null means success; any other value makes it
        /// throw with the name and description.
        /// </summary>
        public string number;
        public string name;
        public string description;
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class set_entry_result {
        /// <summary>
        /// Holds the session id after login and the new record's id after set_entry.
        /// </summary>
        public string id;
        public error_value error;
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class name_value {
        public string name;
        public string value;
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class entry_value {
        public string id;
        public string module_name;
        /// <summary>
        /// Read through getFieldValue, which yields an empty string for a field that is missing or
        /// null.
        /// </summary>
        public name_value[] name_value_list;
    }

    [SoapTypeAttribute(Namespace="http://www.sugarcrm.com/sugarcrm")]
    public partial class get_entry_list_result {
        public int result_count;
        public int next_offset;
        /// <summary>
        /// May be null; Lookup then loops over an empty array instead.
        /// </summary>
        public entry_value[] entry_list;
        public error_value error;
    }
}
