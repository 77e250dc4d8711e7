/*
 * Calls the Salesforce enterprise SOAP API through six operations: login, logout,
 * getServerTimestamp, query, queryMore and create, with the data types they exchange. login
 * returns the session id and server URL; every other operation sends SessionHeaderValue as a SOAP
 * header, so that header must be filled before they are called. Query results come in pages: query
 * returns the first page and a queryLocator, and queryMore fetches the following pages until done
 * is true. Records are read and written as the sObject subtypes Account, Contact, Lead and Task.
 * query and queryMore also have event-based forms that report through typed completion arguments.
 */
namespace SOLLAVEX.CRM.enterprise {
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The enterprise API binding, with the operations the plug-in calls. Its URL comes from the
    /// settings until login points it at the instance's server URL.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="SoapBinding", Namespace="urn:enterprise.soap.sforce.com")]
    public partial class SforceService : SoapHttpClientProtocol {
        
        /// <summary>
        /// Created on the first queryAsync call and reused for every later one; it routes the
        /// finished call to OnqueryOperationCompleted.
        /// </summary>
        private System.Threading.SendOrPostCallback queryOperationCompleted;
        
        private System.Threading.SendOrPostCallback queryMoreOperationCompleted;
        
        public SforceService() {
            this.Url = global::SOLLAVEX.CRM.Properties.Settings.Default.Salesforce_com_Plugin_WebReference_SforceService;
        }
        
        /// <summary>
        /// Named by the SoapHeaderAttribute on every operation except login, so it is sent with
        /// those calls; it must carry the sessionId from login before the server will accept any of
        /// them.
        /// </summary>
        public SessionHeader SessionHeaderValue { get; set; }
        
        public event queryCompletedEventHandler queryCompleted;
        
        public event queryMoreCompletedEventHandler queryMoreCompleted;
        
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public LoginResult login(string username, string password) {
            // Invoke serializes the arguments under the operation name and returns the reply's
            // parts in order; the single "result" element is at index 0.
            object[] results = this.Invoke("login", new object[] { username, password });
            return ((LoginResult)(results[0]));
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void logout() {
            this.Invoke("logout", new object[0]);
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public void getServerTimestamp() {
            // The reply is not read, so the call only shows whether the server answers; a SOAP
            // fault comes back from Invoke as an exception.
            this.Invoke("getServerTimestamp", new object[0]);
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public QueryResult query(string queryString) {
            object[] results = this.Invoke("query", new object[] { queryString });
            return ((QueryResult)(results[0]));
        }
        
        /// <summary>
        /// Starts the call without blocking; completion arrives through queryCompleted, with
        /// userState handed back in the event's UserState so callers can tell overlapping calls
        /// apart.
        /// </summary>
        public void queryAsync(string queryString, object userState) {
            if ((this.queryOperationCompleted == null)) {
                this.queryOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryOperationCompleted);
            }
            this.InvokeAsync("query", new object[] { queryString }, this.queryOperationCompleted, userState);
        }
        
        /// <summary>
        /// Runs when InvokeAsync finishes, posted through the caller's synchronization context;
        /// with no queryCompleted subscriber the result and any error are dropped.
        /// </summary>
        private void OnqueryOperationCompleted(object arg) {
            if ((this.queryCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.queryCompleted(this, new queryCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public QueryResult queryMore(string queryLocator) {
            object[] results = this.Invoke("queryMore", new object[] { queryLocator });
            return ((QueryResult)(results[0]));
        }
        
        public void queryMoreAsync(string queryLocator, object userState) {
            if ((this.queryMoreOperationCompleted == null)) {
                this.queryMoreOperationCompleted = new System.Threading.SendOrPostCallback(this.OnqueryMoreOperationCompleted);
            }
            this.InvokeAsync("queryMore", new object[] { queryLocator }, this.queryMoreOperationCompleted, userState);
        }
        
        private void OnqueryMoreOperationCompleted(object arg) {
            if ((this.queryMoreCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.queryMoreCompleted(this, new queryMoreCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="urn:enterprise.soap.sforce.com", ResponseNamespace="urn:enterprise.soap.sforce.com", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public SaveResult[] create([XmlElementAttribute("sObjects")] sObject[] sObjects) {
            object[] results = this.Invoke("create", new object[] { sObjects });
            return ((SaveResult[])(results[0]));
        }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    [XmlRootAttribute(Namespace="urn:enterprise.soap.sforce.com", IsNullable=false)]
    public partial class SessionHeader : SoapHeader {
        
        /// <summary>
        /// Set from LoginResult.sessionId; this header type belongs to the enterprise namespace and
        /// differs from the metadata one.
        /// </summary>
        public string sessionId { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class LoginResult {
        
        public string serverUrl { get; set; }
        
        public string sessionId { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class QueryResult {
        
        /// <summary>
        /// False means more records remain and queryLocator can fetch them.
        /// </summary>
        public bool done { get; set; }
        
        [XmlElementAttribute(IsNullable=true)]
        public string queryLocator { get; set; }
        
        /// <summary>
        /// XmlElement makes each record a repeated "records" element rather than a wrapped array;
        /// the XmlInclude list on sObject lets each one be read as its own subtype.
        /// </summary>
        [XmlElementAttribute("records")]
        public sObject[] records { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class SaveResult {
        
        /// <summary>
        /// Filled when success is false; when it is true, id holds the new record's Id.
        /// </summary>
        [XmlElementAttribute("errors")]
        public Error[] errors { get; set; }
        
        public string id { get; set; }
        
        public bool success { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Error {
        
        public string message { get; set; }
        
        public string statusCode { get; set; }
    }
    
    /// <summary>
    /// A record; the server answers with the object's own type.
    /// </summary>
    [XmlIncludeAttribute(typeof(Task))]
    [XmlIncludeAttribute(typeof(Lead))]
    [XmlIncludeAttribute(typeof(Contact))]
    [XmlIncludeAttribute(typeof(Account))]
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class sObject {
        
        /// <summary>
        /// For a created record the new Id comes back in SaveResult.id.
        /// </summary>
        public string Id { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Account : sObject {
        
        public string BillingCity { get; set; }
        public string BillingCountry { get; set; }
        public string BillingPostalCode { get; set; }
        public string BillingState { get; set; }
        public string BillingStreet { get; set; }
        public string Fax { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Contact : sObject {
        
        public string AccountId { get; set; }
        public string AssistantPhone { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string FirstName { get; set; }
        public string HomePhone { get; set; }
        public string LastName { get; set; }
        public string MailingCity { get; set; }
        public string MailingCountry { get; set; }
        public string MailingPostalCode { get; set; }
        public string MailingState { get; set; }
        public string MailingStreet { get; set; }
        public string MobilePhone { get; set; }
        public string OtherPhone { get; set; }
        public string Phone { get; set; }
        public string Title { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Lead : sObject {
        
        public string City { get; set; }
        public string Company { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobilePhone { get; set; }
        public string Phone { get; set; }
        public string PostalCode { get; set; }
        public string State { get; set; }
        public string Street { get; set; }
        public string Title { get; set; }
    }
    
    [XmlTypeAttribute(Namespace="urn:enterprise.soap.sforce.com")]
    public partial class Task : sObject {
        
        /// <summary>
        /// DataType date writes only the calendar date, so the time part of the DateTime is not
        /// sent.
        /// </summary>
        [XmlElementAttribute(DataType="date")]
        public System.DateTime ActivityDate { get; set; }
        
        /// <summary>
        /// XmlSerializer writes ActivityDate only when this is true; a DateTime can't be null, so
        /// without setting it the date is left out of the request.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool ActivityDateSpecified { get; set; }
        
        public int CallDurationInSeconds { get; set; }
        
        /// <summary>
        /// Same rule for the call duration: unless this is set to true, CallDurationInSeconds is
        /// not sent, not even as 0.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool CallDurationInSecondsSpecified { get; set; }
        
        public string CallType { get; set; }
        public string Status { get; set; }
        public string Subject { get; set; }
        public string WhatId { get; set; }
        /// <summary>
        /// WhoId points at a person such as a Contact or Lead, WhatId at another record such as an
        /// Account.
        /// </summary>
        public string WhoId { get; set; }
    }
    
    public delegate void queryCompletedEventHandler(object sender, queryCompletedEventArgs e);
    
    public class queryCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// The raw reply parts from InvokeCompletedEventArgs; index 0 is the QueryResult.
        /// </summary>
        private object[] results;
        
        internal queryCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public QueryResult Result {
            get {
                // Throws when the call failed or was cancelled, so reading Result after such a
                // call raises an exception instead of returning null.
                this.RaiseExceptionIfNecessary();
                return ((QueryResult)(this.results[0]));
            }
        }
    }
    
    public delegate void queryMoreCompletedEventHandler(object sender, queryMoreCompletedEventArgs e);
    
    public class queryMoreCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal queryMoreCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// Same guard as queryCompletedEventArgs.Result: a failed or cancelled queryMore throws
        /// here.
        /// </summary>
        public QueryResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((QueryResult)(this.results[0]));
            }
        }
    }
}
