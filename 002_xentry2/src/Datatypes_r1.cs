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
}

#pragma warning restore 1591
