/*
 * Validates an XML document against one XSD schema and collects every validation message rather
 * than stopping at the first. ValidaXML resets the per-thread state and reads the whole document
 * through a validating reader whose handler records each problem. If any problem was found, it
 * writes the document to the log and throws an exception listing all the messages.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace xentry2.utils
{
    public class Validador
    {
        /// <summary>
        /// State of the validation running on this thread; each thread has its own, so concurrent
        /// validations keep their own result.
        /// </summary>
        [ThreadStatic]
        private static bool valido;
        /// <summary>
        /// Holds the messages gathered for the current validation, one per line.
        /// </summary>
        [ThreadStatic]
        private static String erros;

        public static void ValidaXML(String xsdNamespace, String xsdFilename, XmlDocument xml, StreamWriter log)
        {
            valido = true;
            erros = "";
            XmlValidatingReader vr = new XmlValidatingReader(xml.OuterXml, XmlNodeType.Document, null);
            XmlSchemaCollection xsc = new XmlSchemaCollection();
            xsc.Add(xsdNamespace, xsdFilename);
            vr.ValidationType = System.Xml.ValidationType.Auto;
            vr.Schemas.Add(xsc);
            vr.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
            // Reading to the end is what drives validation; each problem raises
            // ValidationEventHandler instead of an exception.
            while (vr.Read()) { }
            vr.Close();
            if (!valido)
            {
                lock (log)
                {
                    xml.Save(log);
                }
                throw new Exception("Erro na validacao do XML\r\n" + erros);
            }
        }

        private static void ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            valido = false;
            erros += args.Message + "\r\n";
        }
    }
}
