/*
 * Calls the Salesforce Metadata API through SOAP with create, update and checkStatus, each sending
 * SessionHeaderValue as a header; create and update also have event-based forms. create and update
 * answer with AsyncResult entries rather than finished changes, and checkStatus takes the process
 * ids to ask again until the work leaves the InProgress state. Metadata is the abstract base that
 * the serializer writes with its concrete type. The namespace has its own SessionHeader, distinct
 * from the enterprise one, so the session id has to be copied onto this service separately.
 */
namespace SOLLAVEX.CRM.metadata {
    using System.Web.Services;
    using System.Web.Services.Description;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The Metadata API binding, with the operations the plug-in calls. Its URL comes from the
    /// settings until login points it at the instance's metadata endpoint.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="MetadataBinding", Namespace="http://soap.sforce.com/2006/04/metadata")]
    public partial class MetadataService : SoapHttpClientProtocol {
        
        /// <summary>
        /// Built on the first createAsync call and reused; routes completion to
        /// OncreateOperationCompleted.
        /// </summary>
        private System.Threading.SendOrPostCallback createOperationCompleted;
        
        private System.Threading.SendOrPostCallback updateOperationCompleted;
        
        public MetadataService() {
            this.Url = global::SOLLAVEX.CRM.Properties.Settings.Default.Salesforce_com_Plugin_metadata_MetadataService;
        }
        
        /// <summary>
        /// Sent as a SOAP header with create, update and checkStatus; it needs the sessionId from
        /// an enterprise login, copied into this namespace's own SessionHeader type.
        /// </summary>
        public SessionHeader SessionHeaderValue { get; set; }
        
        public event createCompletedEventHandler createCompleted;
        
        public event updateCompletedEventHandler updateCompleted;
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="http://soap.sforce.com/2006/04/metadata", ResponseNamespace="http://soap.sforce.com/2006/04/metadata", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public AsyncResult[] create([XmlElementAttribute("metadata")] Metadata[] metadata) {
            object[] results = this.Invoke("create", new object[] { metadata });
            return ((AsyncResult[])(results[0]));
        }
        
        public void createAsync(Metadata[] metadata, object userState) {
            if ((this.createOperationCompleted == null)) {
                this.createOperationCompleted = new System.Threading.SendOrPostCallback(this.OncreateOperationCompleted);
            }
            // Completion is reported through createCompleted with userState returned in UserState;
            // with no subscriber the outcome is dropped.
            this.InvokeAsync("create", new object[] { metadata }, this.createOperationCompleted, userState);
        }
        
        private void OncreateOperationCompleted(object arg) {
            if ((this.createCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                this.createCompleted(this, new createCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="http://soap.sforce.com/2006/04/metadata", ResponseNamespace="http://soap.sforce.com/2006/04/metadata", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public AsyncResult[] update([XmlElementAttribute("UpdateMetadata")] UpdateMetadata[] UpdateMetadata) {
            object[] results = this.Invoke("update", new object[] { UpdateMetadata });
            return ((AsyncResult[])(results[0]));
        }
        
        public void updateAsync(UpdateMetadata[] UpdateMetadata, object userState) {
            if ((this.updateOperationCompleted == null)) {
                this.updateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnupdateOperationCompleted);
            }
            this.InvokeAsync("update", new object[] { UpdateMetadata }, this.updateOperationCompleted, userState);
        }
        
        private void OnupdateOperationCompleted(object arg) {
            if ((this.updateCompleted != null)) {
                InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
                // Wraps the reply parts in updateCompletedEventArgs; skipped when nothing
                // subscribes to updateCompleted.
                this.updateCompleted(this, new updateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [SoapHeaderAttribute("SessionHeaderValue")]
        [SoapDocumentMethodAttribute("", RequestNamespace="http://soap.sforce.com/2006/04/metadata", ResponseNamespace="http://soap.sforce.com/2006/04/metadata", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlElementAttribute("result")]
        public AsyncResult[] checkStatus([XmlElementAttribute("asyncProcessId")] string[] asyncProcessId) {
            object[] results = this.Invoke("checkStatus", new object[] { asyncProcessId });
            return ((AsyncResult[])(results[0]));
        }
    }
    
    [XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    [XmlRootAttribute(Namespace="http://soap.sforce.com/2006/04/metadata", IsNullable=false)]
    public partial class SessionHeader : SoapHeader {
        
        /// <summary>
        /// Same sessionId as the enterprise header, but a distinct type in this namespace, so the
        /// enterprise SessionHeader object can't be assigned here.
        /// </summary>
        public string sessionId { get; set; }
    }
    
    /// <summary>
    /// The base of every metadata component; the plug-in only ever sends CustomField.
    /// </summary>
    [XmlIncludeAttribute(typeof(CustomField))]
    [XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    public abstract partial class Metadata {
        
        /// <summary>
        /// For a custom field this is the object and field name joined by a dot, for example
        /// "Contact.Extension__c".
        /// </summary>
        public string fullName { get; set; }
    }
    
    public delegate void createCompletedEventHandler(object sender, createCompletedEventArgs e);
    
    public class createCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal createCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public AsyncResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Throws if the create failed or was cancelled, rather than handing back the
                // array.
                return ((AsyncResult[])(this.results[0]));
            }
        }
    }
    
    public delegate void updateCompletedEventHandler(object sender, updateCompletedEventArgs e);
    
    public class updateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal updateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public AsyncResult[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                // Same guard for update results.
                return ((AsyncResult[])(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Any state other than InProgress and Error means the call succeeded.
    /// </summary>
    [XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    public enum AsyncRequestState {
        /// <summary>
        /// XmlSerializer maps these names to the reply's text; a state outside this list makes
        /// reading the reply throw.
        /// </summary>
        InProgress,
        Completed,
        Error,
    }
    
    [XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    public enum StatusCode {
        /// <summary>
        /// The only status code this enumeration can read; Salesforce returns it when a component
        /// with that full name already exists, and any other code in a reply fails to deserialize.
        /// </summary>
        DUPLICATE_DEVELOPER_NAME,
    }
    
    [XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    public enum FieldType {
        /// <summary>
        /// Only Text can be sent or read as a field type here.
        /// </summary>
        Text,
    }
    
    // The types below are named by the component classes that the plug-in never sends; they carry
    // no members here, each enumeration only the one the XML serializer needs.
    public class WorkflowAction { }
    public class WorkflowRule { }
    public class FilterItem { }
    public class WebLink { }
    public class CustomDataTypeComponent { }
    public class ProfileApplicationVisibility { }
    public class ProfileApexClassAccess { }
    public class ProfileLayoutAssignment { }
    public class ProfileObjectPermissions { }
    public class ProfileApexPageAccess { }
    public class ProfileRecordTypeVisibility { }
    public class ProfileTabVisibility { }
    public class DeployMessage { }
    public class RetrieveResult { }
    public class RunTestsResult { }
    public class DescribeMetadataResult { }
    public class FileProperties { }
    /// <summary>
    /// None is the zero value of each of these enumerations and so also its default.
    /// </summary>
    public enum ActionTaskAssignedToTypes { None }
    public enum LookupValueType { None }
    public enum FieldUpdateOperation { None }
    public enum ActionEmailRecipientTypes { None }
    public enum LetterheadHorizontalAlignment { None }
    public enum LetterheadVerticalAlignment { None }
    public enum PortalRoles { None }
    public enum PortalType { None }
    public enum Encoding { None }
    public enum FilterScope { None }
    public enum FilterOperation { None }
    public enum TreatBlanksAs { None }
    public enum EncryptedFieldMaskChar { None }
    public enum EncryptedFieldMaskType { None }
    public enum SummaryOperations { None }
    public enum CustomSettingsType { None }
    public enum DeploymentStatus { None }
    public enum Gender { None }
    public enum SharingModel { None }
    public enum StartsWith { None }
}
