#pragma warning disable 1591

namespace xentry2 {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public enum BusinessContextType {
        
        REQUEST,
        
        RESPONSE,
        
        FAULT,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public enum EditTypeEnum {
        
        Lock,
        
        Edit,
        
        Delete,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public enum OriginEnum {
        
        Central,
        
        Local,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("InitJobRequest", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class InitJobRequestType {
        public string User;
        public string DmsUser;
        public string DmsVersion;
        public InitJobRequestTypeJob Job;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class InitJobRequestTypeJob {
        public bool BreakdownFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BreakdownFlagSpecified;
        public string VehicleLocation;
        public string KeyDeposit;
        public bool RepeatComplaintFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RepeatComplaintFlagSpecified;
        public string RepeatComplaintNote;
        public string Note;
        public string Comment;
        [System.Xml.Serialization.XmlElementAttribute("CustomerConcern")]
        public InitJobRequestTypeJobCustomerConcern[] CustomerConcern;
        [System.Xml.Serialization.XmlElementAttribute("ServiceMeasure")]
        public TypeServiceMeasure[] ServiceMeasure;
        public InitJobRequestTypeJobOrder Order;
        [System.Xml.Serialization.XmlElementAttribute("Vehicle", typeof(TypeVehicle))]
        [System.Xml.Serialization.XmlElementAttribute("Registration", typeof(TypeRegistration))]
        public object[] Items;
        public TypeCustomer Customer;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class InitJobRequestTypeJobCustomerConcern {
        public string InternalId;
        public string ExternalId;
        public string Title;
        public string Classification;
        public TypeDefectKey DefectKey;
        public TypeCustomerStatement CustomerStatement;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePart[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItem[] WorkItem;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackage")]
        public TypeServicePackage[] ServicePackage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class InitJobRequestTypeJobOrder {
        public string OrderId;
        public System.DateTime ReceptionDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceptionDateSpecified;
        public System.DateTime ReturnDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnDateSpecified;
        public bool CostEstimateFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostEstimateFlagSpecified;
        public string CostEstimateNote;
        public bool CourtesyMobilityFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CourtesyMobilityFlagSpecified;
        public string CourtesyMobilityNote;
        public string PaymentMethod;
        public decimal CostLimit;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostLimitSpecified;
        public string Currency;
        public string ReceptionType;
        public string ServiceAdvisor;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("TransferJobToAsmRequest", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class TransferJobToAsmRequestType {
        public string User;
        public string DmsUser;
        public string DmsVersion;
        public string JobId;
        public TransferJobToAsmRequestTypeJob Job;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToAsmRequestTypeJob {
        public string VehicleLocation;
        public string KeyDeposit;
        public bool RepeatComplaintFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RepeatComplaintFlagSpecified;
        public string RepeatComplaintNote;
        public string Note;
        public string Comment;
        public TypeJobAndServiceData JobAndServiceData;
        [System.Xml.Serialization.XmlElementAttribute("CustomerConcern")]
        public TransferJobToAsmRequestTypeJobCustomerConcern[] CustomerConcern;
        [System.Xml.Serialization.XmlElementAttribute("ServiceMeasure")]
        public TypeServiceMeasure[] ServiceMeasure;
        public TransferJobToAsmRequestTypeJobOrder Order;
        public TypeVehicle Vehicle;
        public TypeRegistration Registration;
        public TypeCustomer Customer;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToAsmRequestTypeJobCustomerConcern {
        public string InternalId;
        public string ExternalId;
        public string Title;
        public string Classification;
        public TypeDefectKey DefectKey;
        public TypeCustomerStatement CustomerStatement;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePart[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItem[] WorkItem;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackage")]
        public TypeServicePackage[] ServicePackage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToAsmRequestTypeJobOrder {
        public System.DateTime ReceptionDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceptionDateSpecified;
        public System.DateTime ReturnDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnDateSpecified;
        public bool CostEstimateFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostEstimateFlagSpecified;
        public string CostEstimateNote;
        public bool CourtesyMobilityFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CourtesyMobilityFlagSpecified;
        public string CourtesyMobilityNote;
        public string PaymentMethod;
        public decimal CostLimit;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostLimitSpecified;
        public string Currency;
        public string ReceptionType;
        public string ServiceAdvisor;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("FinishOrderRequest", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class FinishOrderRequestType {
        public string User;
        public string DmsUser;
        public string DmsVersion;
        public string JobId;
        public FinishOrderRequestTypeJob Job;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class FinishOrderRequestTypeJob {
        public string VehicleLocation;
        public string KeyDeposit;
        public bool RepeatComplaintFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RepeatComplaintFlagSpecified;
        public string RepeatComplaintNote;
        public string Note;
        public string Comment;
        public TypeJobAndServiceData JobAndServiceData;
        [System.Xml.Serialization.XmlElementAttribute("CustomerConcern")]
        public FinishOrderRequestTypeJobCustomerConcern[] CustomerConcern;
        [System.Xml.Serialization.XmlElementAttribute("ServiceMeasure")]
        public TypeServiceMeasure[] ServiceMeasure;
        public FinishOrderRequestTypeJobOrder Order;
        public TypeVehicle Vehicle;
        public TypeRegistration Registration;
        public TypeCustomerOrg Customer;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class FinishOrderRequestTypeJobCustomerConcern {
        public string InternalId;
        public string ExternalId;
        public string Title;
        public string Classification;
        public TypeDefectKey DefectKey;
        public TypeCustomerStatement CustomerStatement;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackage")]
        public TypeServicePackageWoPrices[] ServicePackage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class FinishOrderRequestTypeJobOrder {
        public System.DateTime ReceptionDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceptionDateSpecified;
        public System.DateTime ReturnDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnDateSpecified;
        public bool CostEstimateFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostEstimateFlagSpecified;
        public string CostEstimateNote;
        public bool CourtesyMobilityFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CourtesyMobilityFlagSpecified;
        public string CourtesyMobilityNote;
        public string PaymentMethod;
        public decimal CostLimit;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostLimitSpecified;
        public string Currency;
        public string ReceptionType;
        public string ServiceAdvisor;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("TransferJobToDmsRequest", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class TransferJobToDmsRequestType {
        public string JobId;
        public TransferJobToDmsRequestTypeJob Job;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToDmsRequestTypeJob {
        public string VehicleLocation;
        public string KeyDeposit;
        public bool RepeatComplaintFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RepeatComplaintFlagSpecified;
        public string RepeatComplaintNote;
        public string Note;
        public string Comment;
        public TypeJobAndServiceData JobAndServiceData;
        [System.Xml.Serialization.XmlElementAttribute("CustomerConcern")]
        public TransferJobToDmsRequestTypeJobCustomerConcern[] CustomerConcern;
        [System.Xml.Serialization.XmlElementAttribute("ServiceMeasure")]
        public TypeServiceMeasure[] ServiceMeasure;
        public TransferJobToDmsRequestTypeJobOrder Order;
        public TypeVehicle Vehicle;
        public TypeRegistration Registration;
        public TransferJobToDmsRequestTypeJobPowerEngine PowerEngine;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToDmsRequestTypeJobCustomerConcern {
        public string InternalId;
        public string ExternalId;
        public string Title;
        public string Classification;
        public TypeDefectKey DefectKey;
        public TypeCustomerStatement CustomerStatement;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackage")]
        public TypeServicePackageCentralPrice[] ServicePackage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToDmsRequestTypeJobOrder {
        public string OrderId;
        public System.DateTime ReceptionDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReceptionDateSpecified;
        public System.DateTime ReturnDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReturnDateSpecified;
        public bool CostEstimateFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostEstimateFlagSpecified;
        public string CostEstimateNote;
        public bool CourtesyMobilityFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CourtesyMobilityFlagSpecified;
        public string CourtesyMobilityNote;
        public string PaymentMethod;
        public decimal CostLimit;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CostLimitSpecified;
        public string Currency;
        public string ReceptionType;
        public string ServiceAdvisor;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class TransferJobToDmsRequestTypeJobPowerEngine {
        public string IdentificationNumber;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("TransferJobToDmsResponse", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class TransferJobToDmsResponseType {
        public TypeNotification Notification;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("GetPricesRequest", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class GetPricesRequestType {
        public string OrderId;
        [System.Xml.Serialization.XmlElementAttribute("Parts")]
        public GetPricesRequestTypePart[] Parts;
        [System.Xml.Serialization.XmlElementAttribute("WorkItems")]
        public GetPricesRequestTypeWorkItem[] WorkItems;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackages")]
        public GetPricesRequestTypeServicePackage[] ServicePackages;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesRequestTypePart {
        public string InternalId;
        public string ExternalId;
        public string Number;
        public decimal Quantity;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesRequestTypeWorkItem : GetPricesRequestTypePart {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesRequestTypeServicePackage {
        public string InternalId;
        public string ExternalId;
        public string Number;
        public string InvoiceCode;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("GetPricesResponse", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class GetPricesResponseType {
        [System.Xml.Serialization.XmlElementAttribute("Parts")]
        public GetPricesResponseTypePart[] Parts;
        [System.Xml.Serialization.XmlElementAttribute("WorkItems")]
        public GetPricesResponseTypeWorkItem[] WorkItems;
        [System.Xml.Serialization.XmlElementAttribute("ServicePackage", typeof(GetPricesResponseTypeServicePackage))]
        public object[] ServicePackages;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesResponseTypePart {
        public string InternalId;
        public string ExternalId;
        public string Number;
        public decimal NetLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetLocalPriceSpecified;
        public decimal GrossLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GrossLocalPriceSpecified;
        public string Currency;
        public TypeNotification Notification;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesResponseTypeWorkItem : GetPricesResponseTypePart {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetPricesResponseTypeServicePackage {
        public string InternalId;
        public string ExternalId;
        public string Number;
        public decimal NetLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetLocalPriceSpecified;
        public decimal GrossLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GrossLocalPriceSpecified;
        public string Currency;
        public TypeNotification Notification;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    [System.Xml.Serialization.XmlRootAttribute("GetDmsSettingsResponse", Namespace="http://com.daimler.retail.retacc/message/r1", IsNullable=false)]
    public partial class GetDmsSettingsResponseType {
        [System.Xml.Serialization.XmlElementAttribute("InvoiceCode")]
        public GetDmsSettingsResponseTypeInvoiceCode[] InvoiceCode;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://com.daimler.retail.retacc/message/r1")]
    public partial class GetDmsSettingsResponseTypeInvoiceCode {
        public string InvoiceCodeID;
        public string Description;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeNotification {
        public string ID;
        public string Text;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeDefectKey {
        public string Code;
        public string DefectTypeDescription;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeCustomerStatement {
        public string Note;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeJobAndServiceData {
        public string OperatingHours;
        public string OdometerReading;
        public string OdometerUnit;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeVehicle {
        public string FIN;
        public System.DateTime FirstRegistrationDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FirstRegistrationDateSpecified;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeRegistration {
        public string Number;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeCustomerOrg {
        public bool CallbackFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CallbackFlagSpecified;
        public string CallbackNote;
        public bool WaitingFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaitingFlagSpecified;
        public string WaitingNote;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeCustomer {
        public string Number;
        public string Salutation;
        public string FirstName;
        public string LastName;
        public string Title;
        public string EmailAddress;
        public string PhoneNumber;
        public string Preferences;
        public bool CallbackFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CallbackFlagSpecified;
        public string CallbackNote;
        public bool WaitingFlag;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WaitingFlagSpecified;
        public string WaitingNote;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypePartWoPrices {
        public string InternalId;
        public string ExternalId;
        public string Number;
        public string Description;
        public decimal Quantity;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QuantitySpecified;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypePart : TypePartWoPrices {
        public decimal NetLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetLocalPriceSpecified;
        public decimal GrossLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GrossLocalPriceSpecified;
        public string Currency;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeWorkItemWoPrices : TypePartWoPrices {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeWorkItem : TypePart {
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeServicePackage {
        public string Number;
        public string InternalId;
        public string ExternalId;
        public int PosNo;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PosNoSpecified;
        public EditTypeEnum EditType;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EditTypeSpecified;
        public string DmsStatus;
        public string Description;
        public OriginEnum Origin;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginSpecified;
        public decimal NetLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetLocalPriceSpecified;
        public decimal GrossLocalPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GrossLocalPriceSpecified;
        public string Currency;
        public string InvoiceCode;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeServicePackageWoPrices {
        public string Number;
        public string InternalId;
        public string ExternalId;
        public int PosNo;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PosNoSpecified;
        public EditTypeEnum EditType;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EditTypeSpecified;
        public string DmsStatus;
        public string Description;
        public OriginEnum Origin;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginSpecified;
        public string InvoiceCode;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeServicePackageCentralPrice {
        public string Number;
        public string InternalId;
        public string ExternalId;
        public int PosNo;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PosNoSpecified;
        public EditTypeEnum EditType;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EditTypeSpecified;
        public string DmsStatus;
        public string Description;
        public OriginEnum Origin;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OriginSpecified;
        public decimal NetCentralPrice;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NetCentralPriceSpecified;
        public string InvoiceCode;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeServiceMeasure {
        public string InternalId;
        public string ExternalId;
        public string Description;
        public TypeServiceMeasureServiceMeasurePackage ServiceMeasurePackage;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://com.daimler.retail.retacc/message/types/r1")]
    public partial class TypeServiceMeasureServiceMeasurePackage {
        public string Number;
        public string ExternalId;
        public string Description;
        public decimal Value;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified;
        public string Unit;
        [System.Xml.Serialization.XmlElementAttribute("Part")]
        public TypePartWoPrices[] Part;
        [System.Xml.Serialization.XmlElementAttribute("WorkItem")]
        public TypeWorkItemWoPrices[] WorkItem;
    }
}

#pragma warning restore 1591
