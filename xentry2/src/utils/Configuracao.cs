/*
 * Loads an XML configuration file and exposes its database settings as properties, plus extra
 * named parameters by lookup. Carrega must run first: it reads the file into doc, which
 * ParametroExtra later searches, and fills the properties from the first Banco element.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;

namespace xentry2.utils
{
    // 26/4/2012 novo modelo de configuracao com XML
    public class Configuracao
    {
        XmlDocument doc;
        public String BancoTipo { get; set; }
        public String BancoHost { get; set; }
        public String BancoDataBase { get; set; }
        public String BancoUser { get; set; }
        public String BancoPasswd { get; set; }

        public void Carrega(String arquivo, StreamWriter log)
        {
            if (log != null)
                lock (log)
                {
                    log.WriteLine("Carregando configuracao: " + arquivo);
                }

            doc = new XmlDocument();
            doc.Load(arquivo);
            XmlNodeList elemList = doc.GetElementsByTagName("Banco");
            // Each child of the first Banco element is matched by local name. Unknown children are
            // ignored, and a setting absent from the file leaves its property unchanged.
            foreach (XmlNode x in elemList[0])
            {
                if (x.LocalName.Equals("Tipo"))
                    BancoTipo = x.InnerText;
                else if (x.LocalName.Equals("Host"))
                    BancoHost = x.InnerText;
                else if (x.LocalName.Equals("DataBase"))
                    BancoDataBase = x.InnerText;
                else if (x.LocalName.Equals("User"))
                    BancoUser = x.InnerText;
                else if (x.LocalName.Equals("Passwd"))
                    BancoPasswd = x.InnerText;
            }
        }

        /// <summary>
        /// Returns the value paired with nome among the children of the first Campos element. It
        /// returns null when there is no Campos element, when that element is empty, or when no
        /// entry matches.
        /// </summary>
        public String ParametroExtra(String nome)
        {
            XmlNodeList elemList = doc.GetElementsByTagName("Campos");
            if (elemList != null && elemList.Count >= 1 && elemList[0].HasChildNodes)
            {
                foreach (XmlNode c in elemList[0].ChildNodes)
                {
                    // Each entry's first child holds the name and its next sibling the value; the
                    // first match wins, so later entries with the same name are never reached.
                    if (c.FirstChild.InnerText.Equals(nome))
                        return c.FirstChild.NextSibling.InnerText;
                }
            }
            return null;
        }
    }
}
