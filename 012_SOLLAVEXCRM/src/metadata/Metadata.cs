using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace SOLLAVEX.CRM.metadata
{
    /// <summary>
    /// Workflow task action
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class WorkflowTask : WorkflowAction
    {
        private string assignedToField;
        private ActionTaskAssignedToTypes assignedToTypeField;
        private string descriptionField;
        private int dueDateOffsetField;
        private bool notifyAssigneeField;
        private string offsetFromFieldField;
        private string priorityField;
        private bool protectedField;
        private string statusField;

        public WorkflowTask()
        {
        }

        public string assignedTo
        {
            get { return assignedToField; }
            set { assignedToField = value; }
        }

        public ActionTaskAssignedToTypes assignedToType
        {
            get { return assignedToTypeField; }
            set { assignedToTypeField = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public int dueDateOffset
        {
            get { return dueDateOffsetField; }
            set { dueDateOffsetField = value; }
        }

        public bool notifyAssignee
        {
            get { return notifyAssigneeField; }
            set { notifyAssigneeField = value; }
        }

        public string offsetFromField
        {
            get { return offsetFromFieldField; }
            set { offsetFromFieldField = value; }
        }

        public string priority
        {
            get { return priorityField; }
            set { priorityField = value; }
        }

        public bool @protected
        {
            get { return protectedField; }
            set { protectedField = value; }
        }

        public string status
        {
            get { return statusField; }
            set { statusField = value; }
        }
    }

    /// <summary>
    /// Workflow outbound message action
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    public class WorkflowOutboundMessage : WorkflowAction
    {
        private string descriptionField;
        private string endpointUrlField;
        private string[] fieldsField;
        private bool includeSessionIdField;
        private string integrationUserField;
        private bool protectedField;
        private bool useDeadLetterQueueField;
        private bool useDeadLetterQueueFieldSpecified;

        public WorkflowOutboundMessage()
        {
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public string endpointUrl
        {
            get { return endpointUrlField; }
            set { endpointUrlField = value; }
        }

        [XmlElement("fields")]
        public string[] fields
        {
            get { return fieldsField; }
            set { fieldsField = value; }
        }

        public bool includeSessionId
        {
            get { return includeSessionIdField; }
            set { includeSessionIdField = value; }
        }

        public string integrationUser
        {
            get { return integrationUserField; }
            set { integrationUserField = value; }
        }

        public bool @protected
        {
            get { return protectedField; }
            set { protectedField = value; }
        }

        public bool useDeadLetterQueue
        {
            get { return useDeadLetterQueueField; }
            set { useDeadLetterQueueField = value; }
        }

        [XmlIgnore]
        public bool useDeadLetterQueueSpecified
        {
            get { return useDeadLetterQueueFieldSpecified; }
            set { useDeadLetterQueueFieldSpecified = value; }
        }
    }

    /// <summary>
    /// Workflow field update action
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DesignerCategory("code")]
    [DebuggerStepThrough]
    public class WorkflowFieldUpdate : WorkflowAction
    {
        private string descriptionField;
        private string fieldField;
        private string formulaField;
        private string literalValueField;
        private string lookupValueField;
        private LookupValueType lookupValueTypeField;
        private bool lookupValueTypeFieldSpecified;
        private bool notifyAssigneeField;
        private FieldUpdateOperation operationField;
        private bool protectedField;
        private string targetObjectField;

        public WorkflowFieldUpdate()
        {
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public string field
        {
            get { return fieldField; }
            set { fieldField = value; }
        }

        public string formula
        {
            get { return formulaField; }
            set { formulaField = value; }
        }

        public string literalValue
        {
            get { return literalValueField; }
            set { literalValueField = value; }
        }

        public string lookupValue
        {
            get { return lookupValueField; }
            set { lookupValueField = value; }
        }

        public LookupValueType lookupValueType
        {
            get { return lookupValueTypeField; }
            set { lookupValueTypeField = value; }
        }

        [XmlIgnore]
        public bool lookupValueTypeSpecified
        {
            get { return lookupValueTypeFieldSpecified; }
            set { lookupValueTypeFieldSpecified = value; }
        }

        public bool notifyAssignee
        {
            get { return notifyAssigneeField; }
            set { notifyAssigneeField = value; }
        }

        public FieldUpdateOperation operation
        {
            get { return operationField; }
            set { operationField = value; }
        }

        public bool @protected
        {
            get { return protectedField; }
            set { protectedField = value; }
        }

        public string targetObject
        {
            get { return targetObjectField; }
            set { targetObjectField = value; }
        }
    }

    /// <summary>
    /// Workflow e-mail alert action
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class WorkflowAlert : WorkflowAction
    {
        private string[] ccEmailsField;
        private bool protectedField;
        private WorkflowEmailRecipient[] recipientsField;
        private string templateField;

        public WorkflowAlert()
        {
        }

        [XmlElement("ccEmails")]
        public string[] ccEmails
        {
            get { return ccEmailsField; }
            set { ccEmailsField = value; }
        }

        public bool @protected
        {
            get { return protectedField; }
            set { protectedField = value; }
        }

        [XmlElement("recipients")]
        public WorkflowEmailRecipient[] recipients
        {
            get { return recipientsField; }
            set { recipientsField = value; }
        }

        public string template
        {
            get { return templateField; }
            set { templateField = value; }
        }
    }

    /// <summary>
    /// Recipient of a workflow e-mail alert
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    public class WorkflowEmailRecipient
    {
        private string fieldField;
        private string recipientField;
        private ActionEmailRecipientTypes typeField;

        public WorkflowEmailRecipient()
        {
        }

        public string field
        {
            get { return fieldField; }
            set { fieldField = value; }
        }

        public string recipient
        {
            get { return recipientField; }
            set { recipientField = value; }
        }

        public ActionEmailRecipientTypes type
        {
            get { return typeField; }
            set { typeField = value; }
        }
    }

    /// <summary>
    /// Workflow definition with its actions and rules
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [DesignerCategory("code")]
    public class Workflow : Metadata
    {
        private WorkflowAlert[] alertsField;
        private WorkflowFieldUpdate[] fieldUpdatesField;
        private WorkflowOutboundMessage[] outboundMessagesField;
        private WorkflowRule[] rulesField;
        private WorkflowTask[] tasksField;

        public Workflow()
        {
        }

        [XmlElement("alerts")]
        public WorkflowAlert[] alerts
        {
            get { return alertsField; }
            set { alertsField = value; }
        }

        [XmlElement("fieldUpdates")]
        public WorkflowFieldUpdate[] fieldUpdates
        {
            get { return fieldUpdatesField; }
            set { fieldUpdatesField = value; }
        }

        [XmlElement("outboundMessages")]
        public WorkflowOutboundMessage[] outboundMessages
        {
            get { return outboundMessagesField; }
            set { outboundMessagesField = value; }
        }

        [XmlElement("rules")]
        public WorkflowRule[] rules
        {
            get { return rulesField; }
            set { rulesField = value; }
        }

        [XmlElement("tasks")]
        public WorkflowTask[] tasks
        {
            get { return tasksField; }
            set { tasksField = value; }
        }
    }

    /// <summary>
    /// Letterhead used by e-mail templates
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    public class Letterhead : Metadata
    {
        private bool availableField;
        private string backgroundColorField;
        private string bodyColorField;
        private LetterheadLine bottomLineField;
        private string descriptionField;
        private LetterheadHeaderFooter footerField;
        private LetterheadHeaderFooter headerField;
        private LetterheadLine middleLineField;
        private string nameField;
        private LetterheadLine topLineField;

        public Letterhead()
        {
        }

        public bool available
        {
            get { return availableField; }
            set { availableField = value; }
        }

        public string backgroundColor
        {
            get { return backgroundColorField; }
            set { backgroundColorField = value; }
        }

        public string bodyColor
        {
            get { return bodyColorField; }
            set { bodyColorField = value; }
        }

        public LetterheadLine bottomLine
        {
            get { return bottomLineField; }
            set { bottomLineField = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public LetterheadHeaderFooter footer
        {
            get { return footerField; }
            set { footerField = value; }
        }

        public LetterheadHeaderFooter header
        {
            get { return headerField; }
            set { headerField = value; }
        }

        public LetterheadLine middleLine
        {
            get { return middleLineField; }
            set { middleLineField = value; }
        }

        public string name
        {
            get { return nameField; }
            set { nameField = value; }
        }

        public LetterheadLine topLine
        {
            get { return topLineField; }
            set { topLineField = value; }
        }
    }

    /// <summary>
    /// Line of a letterhead
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class LetterheadLine
    {
        private string colorField;
        private int heightField;

        public LetterheadLine()
        {
        }

        public string color
        {
            get { return colorField; }
            set { colorField = value; }
        }

        public int height
        {
            get { return heightField; }
            set { heightField = value; }
        }
    }

    /// <summary>
    /// Header or footer of a letterhead
    /// </summary>
    [Serializable]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    public class LetterheadHeaderFooter
    {
        private string backgroundColorField;
        private int heightField;
        private LetterheadHorizontalAlignment horizontalAlignmentField;
        private bool horizontalAlignmentFieldSpecified;
        private string logoField;
        private LetterheadVerticalAlignment verticalAlignmentField;
        private bool verticalAlignmentFieldSpecified;

        public LetterheadHeaderFooter()
        {
        }

        public string backgroundColor
        {
            get { return backgroundColorField; }
            set { backgroundColorField = value; }
        }

        public int height
        {
            get { return heightField; }
            set { heightField = value; }
        }

        public LetterheadHorizontalAlignment horizontalAlignment
        {
            get { return horizontalAlignmentField; }
            set { horizontalAlignmentField = value; }
        }

        [XmlIgnore]
        public bool horizontalAlignmentSpecified
        {
            get { return horizontalAlignmentFieldSpecified; }
            set { horizontalAlignmentFieldSpecified = value; }
        }

        public string logo
        {
            get { return logoField; }
            set { logoField = value; }
        }

        public LetterheadVerticalAlignment verticalAlignment
        {
            get { return verticalAlignmentField; }
            set { verticalAlignmentField = value; }
        }

        [XmlIgnore]
        public bool verticalAlignmentSpecified
        {
            get { return verticalAlignmentFieldSpecified; }
            set { verticalAlignmentFieldSpecified = value; }
        }
    }

    /// <summary>
    /// Customer or partner portal settings
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [DesignerCategory("code")]
    public class Portal : Metadata
    {
        private bool activeField;
        private string adminField;
        private string defaultLanguageField;
        private string descriptionField;
        private string emailSenderAddressField;
        private string emailSenderNameField;
        private bool enableSelfCloseCaseField;
        private bool enableSelfCloseCaseFieldSpecified;
        private string footerDocumentField;
        private string forgotPassTemplateField;
        private string headerDocumentField;
        private bool isSelfRegistrationActivatedField;
        private bool isSelfRegistrationActivatedFieldSpecified;
        private string loginHeaderDocumentField;
        private string logoDocumentField;
        private string logoutUrlField;
        private string newCommentTemplateField;
        private string newPassTemplateField;
        private string newUserTemplateField;
        private string ownerNotifyTemplateField;
        private string selfRegNewUserUrlField;
        private string selfRegUserDefaultProfileField;
        private PortalRoles selfRegUserDefaultRoleField;
        private bool selfRegUserDefaultRoleFieldSpecified;
        private string selfRegUserTemplateField;
        private bool showActionConfirmationField;
        private bool showActionConfirmationFieldSpecified;
        private string stylesheetDocumentField;
        private PortalType typeField;

        public Portal()
        {
        }

        public bool active
        {
            get { return activeField; }
            set { activeField = value; }
        }

        public string admin
        {
            get { return adminField; }
            set { adminField = value; }
        }

        public string defaultLanguage
        {
            get { return defaultLanguageField; }
            set { defaultLanguageField = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public string emailSenderAddress
        {
            get { return emailSenderAddressField; }
            set { emailSenderAddressField = value; }
        }

        public string emailSenderName
        {
            get { return emailSenderNameField; }
            set { emailSenderNameField = value; }
        }

        public bool enableSelfCloseCase
        {
            get { return enableSelfCloseCaseField; }
            set { enableSelfCloseCaseField = value; }
        }

        [XmlIgnore]
        public bool enableSelfCloseCaseSpecified
        {
            get { return enableSelfCloseCaseFieldSpecified; }
            set { enableSelfCloseCaseFieldSpecified = value; }
        }

        public string footerDocument
        {
            get { return footerDocumentField; }
            set { footerDocumentField = value; }
        }

        public string forgotPassTemplate
        {
            get { return forgotPassTemplateField; }
            set { forgotPassTemplateField = value; }
        }

        public string headerDocument
        {
            get { return headerDocumentField; }
            set { headerDocumentField = value; }
        }

        public bool isSelfRegistrationActivated
        {
            get { return isSelfRegistrationActivatedField; }
            set { isSelfRegistrationActivatedField = value; }
        }

        [XmlIgnore]
        public bool isSelfRegistrationActivatedSpecified
        {
            get { return isSelfRegistrationActivatedFieldSpecified; }
            set { isSelfRegistrationActivatedFieldSpecified = value; }
        }

        public string loginHeaderDocument
        {
            get { return loginHeaderDocumentField; }
            set { loginHeaderDocumentField = value; }
        }

        public string logoDocument
        {
            get { return logoDocumentField; }
            set { logoDocumentField = value; }
        }

        public string logoutUrl
        {
            get { return logoutUrlField; }
            set { logoutUrlField = value; }
        }

        public string newCommentTemplate
        {
            get { return newCommentTemplateField; }
            set { newCommentTemplateField = value; }
        }

        public string newPassTemplate
        {
            get { return newPassTemplateField; }
            set { newPassTemplateField = value; }
        }

        public string newUserTemplate
        {
            get { return newUserTemplateField; }
            set { newUserTemplateField = value; }
        }

        public string ownerNotifyTemplate
        {
            get { return ownerNotifyTemplateField; }
            set { ownerNotifyTemplateField = value; }
        }

        public string selfRegNewUserUrl
        {
            get { return selfRegNewUserUrlField; }
            set { selfRegNewUserUrlField = value; }
        }

        public string selfRegUserDefaultProfile
        {
            get { return selfRegUserDefaultProfileField; }
            set { selfRegUserDefaultProfileField = value; }
        }

        public PortalRoles selfRegUserDefaultRole
        {
            get { return selfRegUserDefaultRoleField; }
            set { selfRegUserDefaultRoleField = value; }
        }

        [XmlIgnore]
        public bool selfRegUserDefaultRoleSpecified
        {
            get { return selfRegUserDefaultRoleFieldSpecified; }
            set { selfRegUserDefaultRoleFieldSpecified = value; }
        }

        public string selfRegUserTemplate
        {
            get { return selfRegUserTemplateField; }
            set { selfRegUserTemplateField = value; }
        }

        public bool showActionConfirmation
        {
            get { return showActionConfirmationField; }
            set { showActionConfirmationField = value; }
        }

        [XmlIgnore]
        public bool showActionConfirmationSpecified
        {
            get { return showActionConfirmationFieldSpecified; }
            set { showActionConfirmationFieldSpecified = value; }
        }

        public string stylesheetDocument
        {
            get { return stylesheetDocumentField; }
            set { stylesheetDocumentField = value; }
        }

        public PortalType type
        {
            get { return typeField; }
            set { typeField = value; }
        }
    }

    /// <summary>
    /// Custom application with its tabs
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class CustomApplication : Metadata
    {
        private string defaultLandingTabField;
        private string descriptionField;
        private string labelField;
        private string logoField;
        private string[] tabField;

        public CustomApplication()
        {
        }

        public string defaultLandingTab
        {
            get { return defaultLandingTabField; }
            set { defaultLandingTabField = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public string label
        {
            get { return labelField; }
            set { labelField = value; }
        }

        public string logo
        {
            get { return logoField; }
            set { logoField = value; }
        }

        [XmlElement("tab")]
        public string[] tab
        {
            get { return tabField; }
            set { tabField = value; }
        }
    }

    /// <summary>
    /// Custom tab
    /// </summary>
    [Serializable]
    [GeneratedCode("System.Xml", "4.0.30319.233")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://soap.sforce.com/2006/04/metadata")]
    public class CustomTab : Metadata
    {
        private bool customObjectField;
        private bool customObjectFieldSpecified;
        private string descriptionField;
        private int frameHeightField;
        private bool frameHeightFieldSpecified;
        private bool hasSidebarField;
        private bool hasSidebarFieldSpecified;
        private string iconField;
        private string labelField;
        private bool mobileReadyField;
        private string motifField;
        private string pageField;
        private string scontrolField;
        private string splashPageLinkField;
        private string urlField;
        private Encoding urlEncodingKeyField;
        private bool urlEncodingKeyFieldSpecified;

        public CustomTab()
        {
        }

        public bool customObject
        {
            get { return customObjectField; }
            set { customObjectField = value; }
        }

        [XmlIgnore]
        public bool customObjectSpecified
        {
            get { return customObjectFieldSpecified; }
            set { customObjectFieldSpecified = value; }
        }

        public string description
        {
            get { return descriptionField; }
            set { descriptionField = value; }
        }

        public int frameHeight
        {
            get { return frameHeightField; }
            set { frameHeightField = value; }
        }

        [XmlIgnore]
        public bool frameHeightSpecified
        {
            get { return frameHeightFieldSpecified; }
            set { frameHeightFieldSpecified = value; }
        }

        public bool hasSidebar
        {
            get { return hasSidebarField; }
            set { hasSidebarField = value; }
        }

        [XmlIgnore]
        public bool hasSidebarSpecified
        {
            get { return hasSidebarFieldSpecified; }
            set { hasSidebarFieldSpecified = value; }
        }

        public string icon
        {
            get { return iconField; }
            set { iconField = value; }
        }

        public string label
        {
            get { return labelField; }
            set { labelField = value; }
        }

        public bool mobileReady
        {
            get { return mobileReadyField; }
            set { mobileReadyField = value; }
        }

        public string motif
        {
            get { return motifField; }
            set { motifField = value; }
        }

        public string page
        {
            get { return pageField; }
            set { pageField = value; }
        }

        public string scontrol
        {
            get { return scontrolField; }
            set { scontrolField = value; }
        }

        public string splashPageLink
        {
            get { return splashPageLinkField; }
            set { splashPageLinkField = value; }
        }

        public string url
        {
            get { return urlField; }
            set { urlField = value; }
        }

        public Encoding urlEncodingKey
        {
            get { return urlEncodingKeyField; }
            set { urlEncodingKeyField = value; }
        }

        [XmlIgnore]
        public bool urlEncodingKeySpecified
        {
            get { return urlEncodingKeyFieldSpecified; }
            set { urlEncodingKeyFieldSpecified = value; }
        }
    }
}
