namespace SOLLAVEX.CRM.DynamicsCrm
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TargetFieldType {
        
        All,
        
        ValidForCreate,
        
        ValidForUpdate,
        
        ValidForRead,
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TaskState {
        
        Open,
        
        Completed,
        
        Canceled,
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2006/Scheduling")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TimeCode {
        
        Available,
        
        Busy,
        
        Unavailable,
        
        Filter,
    }
    
    public static class TimeZoneCode
    {

        public const int None = -1;

        public const int DatelineStandardTime = 0;

        public const int SamoaStandardTime = 1;

        public const int HawaiianStandardTime = 2;

        public const int AlaskanStandardTime = 3;

        public const int PacificStandardTime = 4;

        public const int MountainStandardTime = 10;
        
        public const int MexicoStandardTime2 = 13;

        public const int USMountainStandardTime = 15;

        public const int CentralStandardTime = 20;

        public const int CanadaCentralStandardTime = 25;

        public const int MexicoStandardTime = 30;

        public const int CentralAmericaStandardTime = 33;

        public const int EasternStandardTime = 35;

        public const int USEasternStandardTime = 40;

        public const int SAPacificStandardTime = 45;

        public const int AtlanticStandardTime = 50;

        public const int SAWesternStandardTime = 55;
        
        public const int PacificSAStandardTime = 56;

        public const int NewfoundlandStandardTime = 60;

        public const int EastSouthAmericaStandardTime = 65;

        public const int SAEasternStandardTime = 70;

        public const int GreenlandStandardTime = 73;

        public const int MidAtlanticStandardTime = 75;

        public const int AzoresStandardTime = 80;

        public const int CapeVerdeStandardTime = 83;

        public const int GmtStandardTime = 85;

        public const int GreenwichStandardTime = 90;

        public const int CentralEuropeStandardTime = 95;

        public const int CentralEuropeanStandardTime = 100;

        public const int RomanceStandardTime = 105;

        public const int WestEuropeStandardTime = 110;

        public const int WestCentralAfricaStandardTime = 113;

        public const int EastEuropeStandardTime = 115;

        public const int EgyptStandardTime = 120;

        public const int FleStandardTime = 125;

        public const int GtbStandardTime = 130;

        public const int IsraelStandardTime = 135;

        public const int SouthAfricaStandardTime = 140;

        public const int RussianStandardTime = 145;

        public const int ArabStandardTime = 150;

        public const int EastAfricaStandardTime = 155;
        
        public const int ArabicStandardTime = 158;

        public const int IranStandardTime = 160;

        public const int ArabianStandardTime = 165;

        public const int CaucasusStandardTime = 170;

        public const int AfghanistanStandardTime = 175;

        public const int EkaterinburgStandardTime = 180;

        public const int WestAsiaStandardTime = 185;

        public const int IndiaStandardTime = 190;
        
        public const int NepalStandardTime = 193;

        public const int CentralAsiaStandardTime = 195;

        public const int SriLankaStandardTime = 200;
        
        public const int NorthCentralAsiaStandardTime = 201;

        public const int MyanmarStandardTime = 203;

        public const int SEAsiaStandardTime = 205;

        public const int NorthAsiaStandardTime = 207;

        public const int ChinaStandardTime = 210;

        public const int SingaporeStandardTime = 215;
        
        public const int TaipeiStandardTime = 220;

        public const int WestAustraliaStandardTime = 225;

        public const int NorthAsiaEastStandardTime = 227;

        public const int KoreaStandardTime = 230;

        public const int TokyoStandardTime = 235;

        public const int YakutskStandardTime = 240;

        public const int AusCentralStandardTime = 245;

        public const int CentralAustraliaStandardTime = 250;
        
        public const int AusEasternStandardTime = 255;

        public const int EastAustraliaStandardTime = 260;

        public const int TasmaniaStandardTime = 265;

        public const int VladivostokStandardTime = 270;

        public const int WestPacificStandardTime = 275;

        public const int CentralPacificStandardTime = 280;

        public const int FijiStandardTime = 285;

        public const int NewZealandStandardTime = 290;

        public const int TongaStandardTime = 300;
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TransactionCurrencyState {
        
        Active,
        
        Inactive,
    }

    public static class TransformationDataTypeCode
    {
        public const int Reference = 0;

        public const int Value = 1;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum TransformationMappingState {
        
        Active,
    }

    public static class TransformationOffsetMode
    {
        public const int Absolute = 0;

        public const int Relative = 1;
    }

    public static class TransformationParameterTypeCode
    {
        public const int Input = 0;

        public const int Output = 1;
    }

    public static class TransformationTypeName
    {
        public const string Concatenate = "Microsoft.Crm.Transformations.Concatenate";

        public const string Split = "Microsoft.Crm.Transformations.Split";

        public const string Replace = "Microsoft.Crm.Transformations.Replace";

        public const string Substring = "Microsoft.Crm.Transformations.Substring";

        public const string AssignValue = "Microsoft.Crm.Transformations.AssignValue";

        public const string AddToDate = "Microsoft.Crm.Transformations.AddToDate";

        public const string AddToCurrentDate = "Microsoft.Crm.Transformations.AddToCurrentDate";

        public const string AdvancedAddToCurrentDate = "Microsoft.Crm.Transformations.AdvancedAddToCurrentDate";
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void UpdateCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum UserQueryState {
        
        Active,
        
        Inactive,
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum WFProcessInstanceState {
        
        Initial,
        
        Active,
        
        Waiting,
        
        Paused,
        
        Completed,
        
        Aborted,
        
        Failure,
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum WFProcessState {
        
        Active,
        
        Inactive,

        Disabled,
    }

    public static class WorkflowDependencyType
    {
        public const int SdkAssociation = 1;

        public const int LocalParameter = 2;

        public const int PrimaryEntityImage = 3;

        public const int PrimaryEntityPreImage = 4;

        public const int PrimaryEntityPostImage = 5;

        public const int RelatedEntityImage = 6;

        public const int CustomEntityDefinition = 7;

        public const int AttributeDefinition = 8;
    }

    public static class WorkflowScope
    {
        public const int User = 1;

        public const int BusinessUnit = 2;

        public const int Deep = 3;

        public const int Global = 4;
    }

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/WebServices")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum WorkflowState {
        
        Draft,
        
        Published,
    }

    public static class WorkflowStepActivityStatus
    {
        public const int InProgress = 1;

        public const int SuccessfullyCompleted = 2;

        public const int Failed = 3;
    }

    public static class WorkflowType
    {
        public const int Definition = 1;

        public const int Activation = 2;

        public const int Template = 3;
    }
}

namespace SOLLAVEX.CRM.DynamicsCrm.Discovery {
    using System.Xml.Serialization;
    using System;
    using System.ComponentModel;

    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    [System.Flags()]
    public enum ClientTypes {
        
        OutlookLaptop = 1,
        
        OutlookDesktop = 2,
        
        DataMigration = 4,
        
        OutlookConfiguration = 8,
        
        DataMigrationConfiguration = 16,
    }
    
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.microsoft.com/crm/2007/CrmDiscoveryService")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum EndUserNotificationClient {
        
        None,
        
        WebApplication,
        
        Portal,
        
        Outlook,
        
        Email,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    public delegate void ExecuteCompletedEventHandler(object sender, ExecuteCompletedEventArgs e);
}
