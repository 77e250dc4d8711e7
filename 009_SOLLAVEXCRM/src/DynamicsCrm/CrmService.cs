/*
 * Client proxy and data contracts for the CRM web service. RetrieveMultiple sends a
 * QueryExpression naming an entity, its columns and a filter of conditions. It returns a
 * BusinessEntityCollection whose items are read back as account, contact, lead or phonecall
 * through the XmlInclude list on BusinessEntity. Create sends one such entity and returns the new
 * record's id. Both calls carry CrmAuthenticationTokenValue as a SOAP header, so the token must be
 * filled in before either is used. Field names, attributes and namespaces are the wire format:
 * renaming a field changes its XML element, and fields absent from a reply stay null.
 */
namespace SOLLAVEX.CRM.DynamicsCrm
{
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// The CRM 4.0 web service (CrmService.asmx), with the operations the session sends. Every call
    /// carries the authentication token as a SOAP header.
    /// </summary>
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [WebServiceBindingAttribute(Name="CrmServiceSoap", Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [XmlIncludeAttribute(typeof(BusinessEntity))]
    public partial class CrmService : SoapHttpClientProtocol
    {
        /// <summary>
        /// Both methods send this field as their SOAP header. Set it, including OrganizationName,
        /// before the first call.
        /// </summary>
        public CrmAuthenticationToken CrmAuthenticationTokenValue;

        [SoapHeaderAttribute("CrmAuthenticationTokenValue")]
        [SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2007/WebServices/RetrieveMultiple", RequestNamespace="http://schemas.microsoft.com/crm/2007/WebServices", ResponseNamespace="http://schemas.microsoft.com/crm/2007/WebServices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public BusinessEntityCollection RetrieveMultiple(QueryBase query)
        {
            // The query is declared as QueryBase, so a QueryExpression is written with its
            // xsi:type through the XmlInclude on QueryBase.
            object[] results = this.Invoke("RetrieveMultiple", new object[] {
                        query});
            // The collection's BusinessEntities can be null when the reply holds none;
            // AbsLookupInfo.Lookup guards against that.
            return ((BusinessEntityCollection)(results[0]));
        }

        [SoapHeaderAttribute("CrmAuthenticationTokenValue")]
        [SoapDocumentMethodAttribute("http://schemas.microsoft.com/crm/2007/WebServices/Create", RequestNamespace="http://schemas.microsoft.com/crm/2007/WebServices", ResponseNamespace="http://schemas.microsoft.com/crm/2007/WebServices", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public Guid Create(BusinessEntity entity)
        {
            // The entity is written with its concrete type, such as phonecall, through the
            // XmlInclude list on BusinessEntity.
            object[] results = this.Invoke("Create", new object[] {
                        entity});
            // Returns the id the server assigned to the new record.
            return ((Guid)(results[0]));
        }
    }

    /// <summary>
    /// AuthenticationType 0 is Active Directory (the HTTP credentials tell the user), 2 is a
    /// ticket from the IFD discovery service.
    /// </summary>
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CoreTypes")]
    [XmlRootAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices", IsNullable=false)]
    public partial class CrmAuthenticationToken : SoapHeader
    {
        /// <summary>
        /// CrmTicket is only filled for type 2. OrganizationName picks the organization of the
        /// deployment that the call goes to.
        /// </summary>
        public int AuthenticationType;
        public string CrmTicket;
        public string OrganizationName;
    }

    /// <summary>
    /// The member names are lowercase and match the entity class names below; for example,
    /// contact's ToString is "contact".
    /// </summary>
    public enum EntityName
    {
        account,
        contact,
        lead,
        phonecall,
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum ConditionOperator
    {
        /// <summary>
        /// Enum values are written by name, as "Equal" or "Like".
        /// </summary>
        Equal,
        Like,
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public enum LogicalOperator
    {
        And,
        /// <summary>
        /// AbsLookupInfo joins its conditions with Or, so a record matching any one condition is
        /// returned.
        /// </summary>
        Or,
    }

    [XmlIncludeAttribute(typeof(QueryExpression))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public abstract partial class QueryBase
    {
        /// <summary>
        /// This is typed as the base class, so a ColumnSet is written with its xsi:type.
        /// </summary>
        public ColumnSetBase ColumnSet;
        /// <summary>
        /// The entity's logical name, such as "contact".
        /// </summary>
        public string EntityName;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public partial class QueryExpression : QueryBase
    {
        public FilterExpression Criteria;
    }

    [XmlIncludeAttribute(typeof(ColumnSet))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public abstract partial class ColumnSetBase
    {
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public partial class ColumnSet : ColumnSetBase
    {
        /// <summary>
        /// Each column name is written as its own Attribute element inside Attributes.
        /// </summary>
        [XmlArrayItemAttribute("Attribute", IsNullable=false)]
        public string[] Attributes;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public partial class FilterExpression
    {
        public LogicalOperator FilterOperator;
        /// <summary>
        /// Each condition is written as its own Condition element inside Conditions.
        /// </summary>
        [XmlArrayItemAttribute("Condition", IsNullable=false)]
        public ConditionExpression[] Conditions;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Query")]
    public partial class ConditionExpression
    {
        public string AttributeName;
        public ConditionOperator Operator;
        /// <summary>
        /// Values is an object array, so each value is written with the xsi:type of its runtime
        /// type; createCondition always puts in one string.
        /// </summary>
        [XmlArrayItemAttribute("Value", IsNullable=false)]
        public object[] Values;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public partial class BusinessEntityCollection
    {
        public string EntityName;
        /// <summary>
        /// Items are read back as the entity subclass that their xsi:type names, and the field
        /// stays null when the reply holds no items.
        /// </summary>
        [XmlArrayItemAttribute(IsNullable=false)]
        public BusinessEntity[] BusinessEntities;
    }

    [XmlIncludeAttribute(typeof(account))]
    [XmlIncludeAttribute(typeof(contact))]
    [XmlIncludeAttribute(typeof(lead))]
    [XmlIncludeAttribute(typeof(phonecall))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    public partial class BusinessEntity
    {
    }

    /// <summary>
    /// A record's own id.
    /// </summary>
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class Key
    {
        /// <summary>
        /// The Guid is the element's text, as in a contactid element whose content is the id.
        /// </summary>
        [XmlTextAttribute]
        public Guid Value;
    }

    /// <summary>
    /// A reference to another record: its entity name, its name and its id.
    /// </summary>
    [XmlIncludeAttribute(typeof(Customer))]
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class Lookup
    {
        /// <summary>
        /// Names the entity of the referenced record, such as "account".
        /// </summary>
        [XmlAttributeAttribute]
        public string type;
        [XmlAttributeAttribute]
        public string name;
        /// <summary>
        /// The id of the referenced record, carried as the element's text.
        /// </summary>
        [XmlTextAttribute]
        public Guid Value;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class Customer : Lookup
    {
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class CrmBoolean
    {
        /// <summary>
        /// Wrapped in a class so that a null field leaves the element out of the request.
        /// </summary>
        [XmlTextAttribute]
        public bool Value;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class CrmNumber
    {
        /// <summary>
        /// Wrapped in a class so that a null field leaves the element out of the request.
        /// </summary>
        [XmlTextAttribute]
        public int Value;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/CoreTypes")]
    public partial class CrmDateTime
    {
        /// <summary>
        /// Kept as text, so the serializer passes the server's date format through without parsing
        /// it.
        /// </summary>
        [XmlTextAttribute]
        public string Value;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    public partial class contact : BusinessEntity
    {
        /// <summary>
        /// Only the columns named in the query's ColumnSet can be expected filled; the rest stay
        /// null.
        /// </summary>
        public string address1_city;
        public string address1_country;
        public string address1_fax;
        public string address1_line1;
        public string address1_line2;
        public string address1_line3;
        public string address1_postalcode;
        public string address1_stateorprovince;
        public string address1_telephone1;
        public string address1_telephone2;
        public string address1_telephone3;
        public string address2_fax;
        public string address2_telephone1;
        public string address2_telephone2;
        public string address2_telephone3;
        public string assistantphone;
        /// <summary>
        /// The contact's own id; the lookups return it as a Key.
        /// </summary>
        public Key contactid;
        public string emailaddress1;
        public string fax;
        public string firstname;
        public string jobtitle;
        public string lastname;
        public string managerphone;
        public string mobilephone;
        /// <summary>
        /// Points to the contact's parent record; its type attribute says which entity that is.
        /// </summary>
        public Customer parentcustomerid;
        public string telephone1;
        public string telephone2;
        public string telephone3;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    public partial class account : BusinessEntity
    {
        /// <summary>
        /// The account's own id.
        /// </summary>
        public Key accountid;
        public string address1_city;
        public string address1_country;
        public string address1_fax;
        public string address1_line1;
        public string address1_line2;
        public string address1_line3;
        public string address1_postalcode;
        public string address1_stateorprovince;
        public string address1_telephone1;
        public string address1_telephone2;
        public string address1_telephone3;
        public string address2_fax;
        public string address2_telephone1;
        public string address2_telephone2;
        public string address2_telephone3;
        public string emailaddress1;
        public string fax;
        /// <summary>
        /// An account has a single name, where contacts and leads have firstname and lastname.
        /// </summary>
        public string name;
        public string telephone1;
        public string telephone2;
        public string telephone3;
    }

    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    public partial class lead : BusinessEntity
    {
        public string address1_city;
        public string address1_country;
        public string address1_fax;
        public string address1_line1;
        public string address1_line2;
        public string address1_line3;
        public string address1_postalcode;
        public string address1_stateorprovince;
        public string address1_telephone1;
        public string address1_telephone2;
        public string address1_telephone3;
        public string address2_fax;
        public string address2_telephone1;
        public string address2_telephone2;
        public string address2_telephone3;
        /// <summary>
        /// The lead's company, kept as plain text rather than a reference.
        /// </summary>
        public string companyname;
        public string emailaddress1;
        public string fax;
        public string firstname;
        public string jobtitle;
        public string lastname;
        /// <summary>
        /// The lead's own id.
        /// </summary>
        public Key leadid;
        public string mobilephone;
        public string telephone1;
        public string telephone2;
        public string telephone3;
    }

    /// <summary>
    /// A phone call activity; directioncode is true for an outgoing call.
    /// </summary>
    [XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    public partial class phonecall : BusinessEntity
    {
        /// <summary>
        /// The call length in minutes, left null to send no value.
        /// </summary>
        public CrmNumber actualdurationminutes;
        public string description;
        /// <summary>
        /// True marks an outgoing call; null sends no direction.
        /// </summary>
        public CrmBoolean directioncode;
        public string phonenumber;
        /// <summary>
        /// Links the call to the record it concerns, with that record's entity name and id.
        /// </summary>
        public Lookup regardingobjectid;
        /// <summary>
        /// The start time as text, in whatever format the caller supplies.
        /// </summary>
        public CrmDateTime scheduledstart;
        public string subject;
    }
}
