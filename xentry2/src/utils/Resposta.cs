using System;
using System.IO;
using System.Xml;

namespace xentry2.utils
{
    /// <summary>
    /// Valores da ultima mensagem processada (resposta do servico remoto ou requisicao recebida).
    /// </summary>
    public class Resposta
    {
        /// <summary>
        /// O elemento Fault da resposta; null quando a resposta nao e falha.
        /// </summary>
        public static String ServiceFault { get; set; }
        public static int MessageId { get; set; }
        public static String MessageText { get; set; }
        public static String ResponseCode { get; set; }
        public static String JobId { get; set; }

        /// <summary>
        /// Le a mensagem e guarda os seus valores; o que a mensagem nao traz fica nulo (MessageId 0).
        /// </summary>
        public static void Processa(String texto, StreamWriter log)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(texto);

            XmlNode fault = Elemento(doc, "Fault");
            ServiceFault = fault != null ? fault.OuterXml : null;
            ResponseCode = Texto(doc, "responseCode");
            JobId = Texto(doc, "JobId");
            MessageText = Texto(doc, "MessageText");
            if (MessageText == null && fault != null)
                MessageText = Texto(doc, "Text");
            int id;
            MessageId = Int32.TryParse(Texto(doc, "MessageId"), out id) ? id : 0;

            if (log != null)
                lock (log)
                {
                    log.WriteLine("Resposta: falha={0} responseCode={1} jobId={2} messageId={3} {4}",
                        ServiceFault != null, ResponseCode, JobId, MessageId, MessageText);
                }
        }

        private static XmlNode Elemento(XmlDocument doc, String nome)
        {
            return doc.SelectSingleNode("//*[local-name()='" + nome + "']");
        }

        private static String Texto(XmlDocument doc, String nome)
        {
            XmlNode no = Elemento(doc, nome);
            return no != null ? no.InnerText.Trim() : null;
        }
    }
}
