/*
 * Builds the metadata definition of one Salesforce text field whose formula renders a hyperlink,
 * and keeps it paired with the name of the object it belongs to. The constructor fills the whole
 * CustomField in one pass, calling two switch helpers that pick the id parameter name and the
 * localized link label for the given contact type. Any contact type other than Lead, Contact or
 * Account makes those helpers throw, so no descriptor is built for it.
 */
using System;
using System.Text;
using SOLLAVEX.CRM.metadata;

namespace SOLLAVEX.CRM
{
    public class CustomFieldDescriptor
    {
        private CustomField customField;
        private string objectName;

        /// <summary>
        /// Returns the name of the link parameter that carries the Salesforce object id.
        /// </summary>
        private string getFieldId(ContactTypes contactType)
        {
            switch (contactType)
            {
                case ContactTypes.Lead:
                    return "LeadId";

                case ContactTypes.Contact:
                    return "ContactId";

                case ContactTypes.Account:
                    return "AccountId";

                // Reached only for a ContactTypes value outside the three cases, which aborts the
                // constructor before the formula is built.
                default:
                    throw new ArgumentException("Invalid ContactType: " + contactType);
            }
        }

        /// <summary>
        /// The returned text is used as a format string whose {0} is replaced by the phone field
        /// name, so a label must not contain other placeholders.
        /// </summary>
        private string getHyperlinkLabel(ContactTypes contactType)
        {
            switch (contactType)
            {
                case ContactTypes.Lead:
                    return LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Lead.Hyperlink");

                case ContactTypes.Contact:
                    return LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Contact.Hyperlink");

                case ContactTypes.Account:
                    return LocalizedResourceManager.GetString("Salesforce Plugin", "SalesforceSession.CustomFieldDescriptor.Account.Hyperlink");

                default:
                    throw new ArgumentException("Invalid ContactType: " + contactType);
            }
        }

        public CustomFieldDescriptor(string objectName, string fieldName, string description, string helpText, string label, int port, string phoneFieldName, ContactTypes contactType)
        {
            this.objectName = objectName;
            
            customField = new CustomField();
            // Custom field API names need the "__c" suffix. The full name is "Object.Field__c",
            // for example "Lead.Call_via_BRIVOLIA_Fax__c".
            customField.fullName = objectName + "." + fieldName + "__c";
            customField.description = description;
            customField.inlineHelpText = helpText;
            customField.label = label;
            customField.type = FieldType.Text;
            // For port 8080, phone field Fax and ContactTypes.Lead, the link carries the user
            // name, Destination set to the record's Fax value and LeadId set to the record Id, and
            // the shown text is the Lead label formatted with "Fax".
            customField.formula = string.Format("HYPERLINK(\"http://localhost:{0}/SalesforceAPI.aspx?UserAccount=\"& $User.Username &\"&Destination=\"&{1}&\"&{2}=\"&Id,\"{3}\")"
                                               , port
                                               , phoneFieldName
                                               , getFieldId(contactType)
                                               , string.Format(getHyperlinkLabel(contactType), phoneFieldName));
        }

        public CustomField CustomField
        {
            get
            {
                return customField;
            }
            set
            {
                customField = value;
            }
        }

        public string ObjectName
        {
            get
            {
                return objectName;
            }
            set
            {
                objectName = value;
            }
        }
    }
}
