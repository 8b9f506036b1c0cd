/*
 * Builds what is sent to the remote service and gets the data into it. PreencheNoBanco hands a
 * request object to the database thread through filaBanco and waits on filaMonitor until it is
 * filled. Serializa then turns the filled object into XML without a declaration, as InitJob and
 * FinishOrder do in that order. GeraSoap wraps such XML in a SOAP 1.2 envelope with a WS-Security
 * username token.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using xentry2.modelo;
using xentry2.utils;

namespace xentry2.operacoes
{
    /// <summary>
    /// Envelope das operacoes sincronas enviadas ao servico remoto.
    /// </summary>
    public class SyncDataRequest
    {
        /// <summary>
        /// XML namespaces of the envelope, the security header and the two service wrapper
        /// elements.
        /// </summary>
        private const String Soap = "http://www.w3.org/2003/05/soap-envelope";
        private const String Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const String Ext = "http://stc.daimler.com/2009/08/DS/ext";
        private const String Ds = "http://stc.daimler.com/2009/08/DS";

        /// <summary>
        /// Envelope SOAP 1.2 com o UsernameToken do WS-Security e a mensagem no corpo, dentro de um
        /// sendSyncDataRequest da operacao.
        /// </summary>
        public static String GeraSoap(String mensagem, String usuario, String senha, String operacao, String serviceType, StreamWriter log)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
            using (XmlWriter w = XmlWriter.Create(sb, settings))
            {
                w.WriteStartElement("soap", "Envelope", Soap);
                w.WriteStartElement("soap", "Header", Soap);
                w.WriteStartElement("wsse", "Security", Wsse);
                w.WriteAttributeString("soap", "mustUnderstand", Soap, "true");
                w.WriteStartElement("wsse", "UsernameToken", Wsse);
                w.WriteElementString("wsse", "Username", Wsse, usuario);
                w.WriteStartElement("wsse", "Password", Wsse);
                w.WriteAttributeString("Type", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#PasswordText");
                w.WriteString(senha);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                // These four calls close Password, UsernameToken, Security and Header, in that
                // order.
                w.WriteEndElement();
                w.WriteStartElement("soap", "Body", Soap);
                w.WriteStartElement("ext", "sendSyncDataRequest", Ext);
                w.WriteElementString("ext", "type", Ext, serviceType);
                w.WriteElementString("ext", "event", Ext, "CREATE");
                w.WriteElementString("ext", "operation", Ext, operacao);
                w.WriteStartElement("ext", "data", Ext);
                w.WriteStartElement("ds", "structuredData", Ds);
                // The message is inserted unescaped, so it must be well-formed XML with no
                // declaration, as Serializa produces.
                w.WriteRaw(mensagem);
                // Closes every element still open, from structuredData up to Envelope.
                w.WriteEndDocument();
            }
            if (log != null)
                lock (log)
                {
                    // Only the operation and the envelope length are logged, under a lock on the
                    // log, which is shared between threads.
                    log.WriteLine("GeraSoap " + operacao + " " + sb.Length);
                }
            return sb.ToString();
        }

        /// <summary>
        /// Pede a ThreadBanco (origem 'm') que preencha a requisicao com a OS da tarefa e aguarda a
        /// resposta; lanca a excecao da resposta quando o banco falha.
        /// </summary>
        internal static void PreencheNoBanco(String comando, Object requisicao, Tarefa tarefa, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaMonitor)
        {
            // The request object is filled in place by the other thread, so the caller can
            // serialize it once this returns.
            lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'm', Comando = comando, Dados = requisicao, Extra = tarefa.OrderId });
            // Polls every 10 ms with no time limit; the first response in filaMonitor is taken as
            // the answer to this request.
            while (filaMonitor.Count == 0)
            {
                Thread.Sleep(10);
            }
            RespostaFila resposta;
            lock (filaMonitor) resposta = filaMonitor.Dequeue();
            // On failure, Dados carries the exception object itself.
            if (!resposta.Status)
                throw (Exception)resposta.Dados;
        }

        /// <summary>
        /// A requisicao em XML, sem declaracao, para ir dentro do envelope.
        /// </summary>
        public static String Serializa(Object requisicao)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // The serializer is built from the runtime type, so any request type passed as
                // Object is written with its own element names.
                new XmlSerializer(requisicao.GetType()).Serialize(w, requisicao);
            }
            return sb.ToString();
        }
    }
}
