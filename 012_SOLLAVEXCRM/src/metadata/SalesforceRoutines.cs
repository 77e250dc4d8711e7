using System;
using System.Xml;
using System.Web.Services;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Web.Services.Protocols;

namespace SOLLAVEX.CRM.metadata
{
[GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
[SerializableAttribute()]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
public class DeployOptions
{
        private bool allowMissingFilesField;
        private bool autoUpdatePackageField;
        private bool checkOnlyField;
        private bool performRetrieveField;
        private bool rollbackOnErrorField;
        private bool runAllTestsField;
        private System.String[] runTestsField;
        private bool singlePackageField;
        public bool allowMissingFiles
        {
            get { return allowMissingFilesField; }
            set { allowMissingFilesField = value; }
        }
        public bool autoUpdatePackage
        {
            get { return autoUpdatePackageField; }
            set { autoUpdatePackageField = value; }
        }
        public bool checkOnly
        {
            get { return checkOnlyField; }
            set { checkOnlyField = value; }
        }
        public bool performRetrieve
        {
            get { return performRetrieveField; }
            set { performRetrieveField = value; }
        }
        public bool rollbackOnError
        {
            get { return rollbackOnErrorField; }
            set { rollbackOnErrorField = value; }
        }
        public bool runAllTests
        {
            get { return runAllTestsField; }
            set { runAllTestsField = value; }
        }
        [System.Xml.Serialization.XmlElementAttribute("runTests")]
        public string[] runTests
        {
            get { return runTestsField; }
            set { runTestsField = value; }
        }
        public bool singlePackage
        {
            get { return singlePackageField; }
            set { singlePackageField = value; }
        }
}

[GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
[SerializableAttribute()]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
public class AsyncResult
{
        private bool doneField;
        private string idField;
        private string messageField;
        private int secondsToWaitField;
        private AsyncRequestState stateField;
        private StatusCode statusCodeField;
        private bool statusCodeFieldSpecified;
        public bool done
        {
            get { return doneField; }
            set { doneField = value; }
        }
        public string id
        {
            get { return idField; }
            set { idField = value; }
        }
        public string message
        {
            get { return messageField; }
            set { messageField = value; }
        }
        public int secondsToWait
        {
            get { return secondsToWaitField; }
            set { secondsToWaitField = value; }
        }
        public AsyncRequestState state
        {
            get { return stateField; }
            set { stateField = value; }
        }
        public StatusCode statusCode
        {
            get { return statusCodeField; }
            set { statusCodeField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool statusCodeSpecified
        {
            get { return this.statusCodeFieldSpecified; }
            set { this.statusCodeFieldSpecified = value; }
        }
}

[GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
[SerializableAttribute()]
[DebuggerStepThroughAttribute()]
[DesignerCategoryAttribute("code")]
[XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
public class DeployResult
{
        private string idField;
        private DeployMessage[] messagesField;
        private RetrieveResult retrieveResultField;
        private RunTestsResult runTestResultField;
        private bool successField;
        public string id
        {
            get { return this.idField; }
            set { this.idField = value; }
        }
        [System.Xml.Serialization.XmlElementAttribute("messages")]
        public DeployMessage[] messages
        {
            get { return this.messagesField; }
            set { this.messagesField = value; }
        }
        public RetrieveResult retrieveResult
        {
            get { return this.retrieveResultField; }
            set { this.retrieveResultField = value; }
        }
        public RunTestsResult runTestResult
        {
            get { return this.runTestResultField; }
            set { this.runTestResultField = value; }
        }
        public bool success
        {
            get { return this.successField; }
            set { this.successField = value; }
        }
}

}
