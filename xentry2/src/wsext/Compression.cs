namespace xentry2.wsext
{
	using System;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using System.Web.Services;
	
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("SharpDevelop", "4.4.0.9722-1cfe96d5")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://stc.evlelix.com/2009/08/DS")]
	public enum Compression {
		
		/// <remarks/>
		GZIP,
	}
}
