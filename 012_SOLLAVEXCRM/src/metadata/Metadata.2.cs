/*
 * Four event-argument classes hand the outcome of asynchronous service calls to completion
 * handlers. The calls cover deploy status, retrieve status, metadata description and metadata
 * listing. Each class keeps the raw reply array next to the base class's error, cancel flag and
 * caller state. Its Result property reads only the first array element, cast to that call's result
 * type. Handlers should check Error or Cancelled before reading Result, because Result throws in
 * either case.
 */
namespace SOLLAVEX.CRM.metadata {

    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public class checkDeployStatusCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw reply values from the async call; only index 0 is ever read, so any further elements
        /// are ignored.
        /// </summary>
        private object[] results;

        internal checkDeployStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DeployResult Result {
            get {
                // Throws when the base class holds an error or the call was cancelled, so the cast
                // below only runs for a call that completed normally.
                this.RaiseExceptionIfNecessary();
                return ((DeployResult)(this.results[0]));
            }
        }
    }

    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public class checkRetrieveStatusCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Same layout as the deploy variant: the typed retrieve result sits at index 0.
        /// </summary>
        private object[] results;

        internal checkRetrieveStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public RetrieveResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((RetrieveResult)(this.results[0]));
            }
        }
    }

    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public class describeMetadataCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        /// <summary>
        /// Raw reply array; index 0 holds the metadata description.
        /// </summary>
        private object[] results;

        internal describeMetadataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public DescribeMetadataResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DescribeMetadataResult)(this.results[0]));
            }
        }
    }

    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public class listMetadataCompletedEventArgs : global::System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;

        internal listMetadataCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <summary>
        /// The cast returns the stored array reference itself, so changes a handler makes to its
        /// elements are seen by anything else that holds this reply.
        /// </summary>
        public FileProperties[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FileProperties[])(this.results[0]));
            }
        }
    }
}
