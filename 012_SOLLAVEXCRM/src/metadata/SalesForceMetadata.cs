namespace SOLLAVEX.CRM.metadata {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public partial class UpdateMetadata {
        
        private string currentNameField;
        
        private Metadata metadataField;
        
        public string currentName {
            get {
                return this.currentNameField;
            }
            set {
                this.currentNameField = value;
            }
        }
        
        public Metadata metadata {
            get {
                return this.metadataField;
            }
            set {
                this.metadataField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public partial class Profile : Metadata {
        
        private ProfileApplicationVisibility[] applicationVisibilitiesField;
        
        private ProfileApexClassAccess[] classAccessesField;
        
        private ProfileFieldLevelSecurity[] fieldLevelSecuritiesField;
        
        private ProfileLayoutAssignment[] layoutAssignmentsField;
        
        private ProfileObjectPermissions[] objectPermissionsField;
        
        private ProfileApexPageAccess[] pageAccessesField;
        
        private ProfileRecordTypeVisibility[] recordTypeVisibilitiesField;
        
        private ProfileTabVisibility[] tabVisibilitiesField;
        
        [System.Xml.Serialization.XmlElementAttribute("applicationVisibilities")]
        public ProfileApplicationVisibility[] applicationVisibilities {
            get {
                return this.applicationVisibilitiesField;
            }
            set {
                this.applicationVisibilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("classAccesses")]
        public ProfileApexClassAccess[] classAccesses {
            get {
                return this.classAccessesField;
            }
            set {
                this.classAccessesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("fieldLevelSecurities")]
        public ProfileFieldLevelSecurity[] fieldLevelSecurities {
            get {
                return this.fieldLevelSecuritiesField;
            }
            set {
                this.fieldLevelSecuritiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("layoutAssignments")]
        public ProfileLayoutAssignment[] layoutAssignments {
            get {
                return this.layoutAssignmentsField;
            }
            set {
                this.layoutAssignmentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("objectPermissions")]
        public ProfileObjectPermissions[] objectPermissions {
            get {
                return this.objectPermissionsField;
            }
            set {
                this.objectPermissionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("pageAccesses")]
        public ProfileApexPageAccess[] pageAccesses {
            get {
                return this.pageAccessesField;
            }
            set {
                this.pageAccessesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("recordTypeVisibilities")]
        public ProfileRecordTypeVisibility[] recordTypeVisibilities {
            get {
                return this.recordTypeVisibilitiesField;
            }
            set {
                this.recordTypeVisibilitiesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("tabVisibilities")]
        public ProfileTabVisibility[] tabVisibilities {
            get {
                return this.tabVisibilitiesField;
            }
            set {
                this.tabVisibilitiesField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://soap.sforce.com/2006/04/metadata")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public partial class ProfileFieldLevelSecurity {
        
        private bool editableField;
        
        private string fieldField;
        
        private bool hiddenField;
        
        private bool hiddenFieldSpecified;
        
        public bool editable {
            get {
                return this.editableField;
            }
            set {
                this.editableField = value;
            }
        }
        
        public string field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
        
        public bool hidden {
            get {
                return this.hiddenField;
            }
            set {
                this.hiddenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hiddenSpecified {
            get {
                return this.hiddenFieldSpecified;
            }
            set {
                this.hiddenFieldSpecified = value;
            }
        }
    }
}
