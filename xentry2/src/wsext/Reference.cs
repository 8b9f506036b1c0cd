#pragma warning disable 1591

namespace xentry2.wsext {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ExternalInterfaceSOAP", Namespace="http://stc.daimler.com/2009/08/DS/ext/wsdl")]
    public partial class ExternalInterface : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public ExternalInterface() {
            this.SoapVersion = System.Web.Services.Protocols.SoapProtocolVersion.Soap12;
            this.Url = "https://localhost/STARCDS/services/ExternalInterface";
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetDataList", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDataListResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public GetDataListResponse getDataList([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] GetDataListRequest getDataListRequest) {
            object[] results = this.Invoke("getDataList", new object[] {
                        getDataListRequest});
            return ((GetDataListResponse)(results[0]));
        }
        
        public System.IAsyncResult BegingetDataList(GetDataListRequest getDataListRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDataList", new object[] {
                        getDataListRequest}, callback, asyncState);
        }
        
        public GetDataListResponse EndgetDataList(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDataListResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetDataByID", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDataResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public GetDataResponse getDataByID([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] GetDataByIDRequest getDataByIDRequest) {
            object[] results = this.Invoke("getDataByID", new object[] {
                        getDataByIDRequest});
            return ((GetDataResponse)(results[0]));
        }
        
        public System.IAsyncResult BegingetDataByID(GetDataByIDRequest getDataByIDRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDataByID", new object[] {
                        getDataByIDRequest}, callback, asyncState);
        }
        
        public GetDataResponse EndgetDataByID(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDataResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetDataByDescriptor", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getDataResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public GetDataResponse getDataByDescriptor([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] GetDataByDescriptorRequest getDataByDescriptorRequest) {
            object[] results = this.Invoke("getDataByDescriptor", new object[] {
                        getDataByDescriptorRequest});
            return ((GetDataResponse)(results[0]));
        }
        
        public System.IAsyncResult BegingetDataByDescriptor(GetDataByDescriptorRequest getDataByDescriptorRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getDataByDescriptor", new object[] {
                        getDataByDescriptorRequest}, callback, asyncState);
        }
        
        public GetDataResponse EndgetDataByDescriptor(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetDataResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SendData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("sendDataResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public SendDataResponse sendData([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] SendDataRequest sendDataRequest) {
            object[] results = this.Invoke("sendData", new object[] {
                        sendDataRequest});
            return ((SendDataResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginsendData(SendDataRequest sendDataRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendData", new object[] {
                        sendDataRequest}, callback, asyncState);
        }
        
        public SendDataResponse EndsendData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SendDataResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SendTestData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("sendTestDataResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public SendTestDataResponse sendTestData([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] SendTestDataRequest sendTestDataRequest) {
            object[] results = this.Invoke("sendTestData", new object[] {
                        sendTestDataRequest});
            return ((SendTestDataResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginsendTestData(SendTestDataRequest sendTestDataRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendTestData", new object[] {
                        sendTestDataRequest}, callback, asyncState);
        }
        
        public SendTestDataResponse EndsendTestData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SendTestDataResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("GetPossibleInterfaceVersions", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getPossibleInterfaceVersionsResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public GetPossibleInterfaceVersionsResponse getPossibleInterfaceVersions([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] GetPossibleInterfaceVersionsRequest getPossibleInterfaceVersionsRequest) {
            object[] results = this.Invoke("getPossibleInterfaceVersions", new object[] {
                        getPossibleInterfaceVersionsRequest});
            return ((GetPossibleInterfaceVersionsResponse)(results[0]));
        }
        
        public System.IAsyncResult BegingetPossibleInterfaceVersions(GetPossibleInterfaceVersionsRequest getPossibleInterfaceVersionsRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getPossibleInterfaceVersions", new object[] {
                        getPossibleInterfaceVersionsRequest}, callback, asyncState);
        }
        
        public GetPossibleInterfaceVersionsResponse EndgetPossibleInterfaceVersions(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((GetPossibleInterfaceVersionsResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SendSyncResponse", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("sendSyncResponseResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public SendSyncResponseResponse sendSyncResponse([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] SendSyncResponseRequest sendSyncResponseRequest) {
            object[] results = this.Invoke("sendSyncResponse", new object[] {
                        sendSyncResponseRequest});
            return ((SendSyncResponseResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginsendSyncResponse(SendSyncResponseRequest sendSyncResponseRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendSyncResponse", new object[] {
                        sendSyncResponseRequest}, callback, asyncState);
        }
        
        public SendSyncResponseResponse EndsendSyncResponse(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SendSyncResponseResponse)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("SendSyncData", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("sendSyncDataResponse", Namespace="http://stc.daimler.com/2009/08/DS/ext")]
        public SendSyncDataResponse sendSyncData([System.Xml.Serialization.XmlElementAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")] SendSyncDataRequest sendSyncDataRequest) {
            object[] results = this.Invoke("sendSyncData", new object[] {
                        sendSyncDataRequest});
            return ((SendSyncDataResponse)(results[0]));
        }
        
        public System.IAsyncResult BeginsendSyncData(SendSyncDataRequest sendSyncDataRequest, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sendSyncData", new object[] {
                        sendSyncDataRequest}, callback, asyncState);
        }
        
        public SendSyncDataResponse EndsendSyncData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SendSyncDataResponse)(results[0]));
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetDataListRequest {
        
        public string type;
        
        public Event @event;
        
        public System.DateTime eventDateFrom;
        
        public System.DateTime eventDateTo;
        
        public bool onlyUnfetched;
        
        public Addressee addressee;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class Addressee {
        
        public string gssn;
        
        public string coFiCo;
        
        public string vbet;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendSyncDataResponse {
        
        public Data data;
        
        public string responseCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class Data {
        
        [System.Xml.Serialization.XmlElementAttribute("compressedData", typeof(CompressedData))]
        [System.Xml.Serialization.XmlElementAttribute("structuredData", typeof(System.Xml.XmlElement))]
        public object Item;

        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string binaryData;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class CompressedData {
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public Compression compression;
        
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendSyncDataRequest {
        
        public string type;
        
        public Event @event;
        
        public string operation;
        
        public Addressee sender;
        
        public Data data;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendSyncResponseResponse {
        
        public string responseCode;

        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendSyncResponseRequest {
        
        public long requestID;
        
        public Data data;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class PossibleInterfaceVersions {
        
        [System.Xml.Serialization.XmlElementAttribute("interfaceVersion")]
        public decimal[] interfaceVersion;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetPossibleInterfaceVersionsResponse {
        
        public PossibleInterfaceVersions PossibleInterfaceVersions;
        
        public string responseCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetPossibleInterfaceVersionsRequest {
        
        public string type;
        
        public decimal interfaceVersion;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendTestDataResponse {
        
        public string responseCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendSyncTestDataRequest {
        
        public Addressees addressees;
        
        public string type;
        
        public string operation;
        
        public System.Xml.XmlElement structuredData;
        
        public bool dataGram;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class Addressees {
        
        [System.Xml.Serialization.XmlElementAttribute("addressee")]
        public Addressee[] addressee;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendTestDataRequest {
        
        public Addressee addressee;
        
        [System.Xml.Serialization.XmlElementAttribute("testData", typeof(SendDataRequest))]
        [System.Xml.Serialization.XmlElementAttribute("testSyncData", typeof(SendSyncTestDataRequest))]
        public object Item;

        public TestMode testMode;
        
        public string userName;
        
        public string password;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendDataRequest {
        
        public string type;
        
        public ExternalSystemIDs externalSystemIDs;
        
        public Addressees addressees;
        
        public string businessID;
        
        public int sequenceNo;
        
        public bool lastInSequence;
        
        public bool assembleSegments;
        
        public decimal interfaceVersion;
        
        public decimal businessVersion;
        
        public Event @event;
        
        public System.DateTime eventDate;
        
        public System.DateTime autoDeleteDate;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool autoDeleteDateSpecified;
        
        public Data data;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class ExternalSystemIDs {
        
        [System.Xml.Serialization.XmlElementAttribute("externalSysID")]
        public string[] externalSysID;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class SendDataResponse {
        
        public long dataID;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dataIDSpecified;
        
        public string responseCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetDataByDescriptorRequest {
        
        [System.Xml.Serialization.XmlElementAttribute("dataDescriptor")]
        public GetDataDescriptor[] dataDescriptor;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class GetDataDescriptor {
        
        public string type;
        
        public string businessID;
        
        public int sequenceNo;
        
        public decimal interfaceVersion;
        
        public Addressee addressee;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class GetDataResult {
        
        public Data data;
        
        public string responseCode;
        
        public GetDataDescriptor dataDescriptor;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetDataResponse {
        
        [System.Xml.Serialization.XmlElementAttribute("getDataResult")]
        public GetDataResult[] getDataResult;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class DataById {
        
        public long dataID;
        
        public Addressee addressee;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetDataByIDRequest {
        
        [System.Xml.Serialization.XmlElementAttribute("dataByID", typeof(DataById))]
        [System.Xml.Serialization.XmlElementAttribute("dataID", typeof(long))]
        public object[] Items;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS")]
    public partial class DataDescriptor {
        
        public long dataID;
        
        public string type;
        
        public string businessID;
        
        public int sequenceNo;
        
        public decimal interfaceVersion;
        
        public decimal businessVersion;
        
        public System.DateTime incomingDate;
        
        public Event @event;
        
        public System.DateTime eventDate;
        
        public bool deleted;
        
        public Addressees addressees;
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.daimler.com/2009/08/DS/ext")]
    public partial class GetDataListResponse {
        
        [System.Xml.Serialization.XmlElementAttribute("dataDescriptor")]
        public DataDescriptor[] dataDescriptor;
        
        public string responseCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute(Form=System.Xml.Schema.XmlSchemaForm.Qualified)]
        public decimal version;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool versionSpecified;
    }
}
#pragma warning restore 1591
