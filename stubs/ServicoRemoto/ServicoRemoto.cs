// Stand-in for the remote SOAP service that the monitor talks to. A small HTTP server on 127.0.0.1
// that computes each reply from the request:
// - sendSyncDataRequest (InitJob, TransferJobToAsm, FinishOrder, as ClienteWs posts them): InitJob
//   issues a new job id for the order, or a fault when it brings no order; TransferJobToAsm and
//   FinishOrder check the job's state and answer with a fault (HTTP 200, as the client reads it)
//   when the job was not started or the operation comes out of order.
// - getDataList / getDataByID: serves the requests put as XML files into <pasta>/entrada (the root
//   element's name less "Request" is the type: GetPricesRequest -> GetPrices), each once.
// - sendSyncResponse: writes the reply's data to <pasta>/respostas/<requestID>.xml.
// - POST /registra (Registra.RegistraAcesso): appends the body to <pasta>/registra.log.
// Usage: ServicoRemoto.exe [porta] [pasta]   (defaults 8090 and ./servico-remoto)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using xentry2.wsext;

namespace ServicoRemoto
{
    public class Servidor
    {
        private const String Soap = "http://www.w3.org/2003/05/soap-envelope";
        private const String Ext = "http://stc.daimler.com/2009/08/DS/ext";
        private const String Msg = "http://com.daimler.retail.retacc/message/r1";

        private readonly HttpListener listener = new HttpListener();
        private readonly String pasta;
        private readonly Dictionary<String, String> estadoJob = new Dictionary<String, String>();
        private long proximoId = DateTime.UtcNow.Ticks / 10000;
        private int proximoJob = 1;

        public Servidor(int porta, String pasta)
        {
            this.pasta = pasta;
            Directory.CreateDirectory(Path.Combine(pasta, "entrada"));
            Directory.CreateDirectory(Path.Combine(pasta, "servidos"));
            Directory.CreateDirectory(Path.Combine(pasta, "respostas"));
            listener.Prefixes.Add("http://127.0.0.1:" + porta + "/");
        }

        public static void Main(String[] args)
        {
            Servidor servidor = new Servidor(args.Length > 0 ? Int32.Parse(args[0]) : 8090, args.Length > 1 ? args[1] : "servico-remoto");
            servidor.Inicia();
            Console.WriteLine("servico remoto em " + String.Join(" ", servidor.listener.Prefixes));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Inicia()
        {
            listener.Start();
            Thread t = new Thread(delegate ()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(delegate { Atende(ctx); });
                }
            });
            t.IsBackground = true;
            t.Start();
        }

        private void Atende(HttpListenerContext ctx)
        {
            String corpo;
            using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                corpo = r.ReadToEnd();
            String resposta;
            try
            {
                if (ctx.Request.Url.AbsolutePath.EndsWith("/registra"))
                {
                    lock (this)
                        File.AppendAllText(Path.Combine(pasta, "registra.log"), corpo + "\n");
                    resposta = "ok";
                }
                else
                {
                    lock (this)
                        resposta = Envelope(Soap12(corpo));
                }
                ctx.Response.ContentType = "application/soap+xml; charset=utf-8";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                ctx.Response.StatusCode = 500;
                resposta = ex.Message;
            }
            byte[] dados = Encoding.UTF8.GetBytes(resposta);
            ctx.Response.ContentLength64 = dados.Length;
            ctx.Response.OutputStream.Write(dados, 0, dados.Length);
            ctx.Response.Close();
        }

        private static String Envelope(String corpo)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><env:Envelope xmlns:env=\"" + Soap + "\"><env:Body>" + corpo + "</env:Body></env:Envelope>";
        }

        private String Soap12(String envelope)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(envelope);
            XmlElement corpo = (XmlElement)doc.SelectSingleNode("//*[local-name()='Body']/*");
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + corpo.LocalName);
            switch (corpo.LocalName)
            {
                case "sendSyncDataRequest":
                    return Operacao(Texto(corpo, "operation"), corpo);
                case "getDataListRequest":
                    return Serializa(new GetDataListResponse { dataDescriptor = Lista(), responseCode = "0" }, "getDataListResponse");
                case "getDataByIDRequest":
                    {
                        GetDataByIDRequest pedido = Le<GetDataByIDRequest>(corpo);
                        List<GetDataResult> resultados = new List<GetDataResult>();
                        foreach (Object id in pedido.Items)
                        {
                            XmlDocument dados = new XmlDocument();
                            dados.Load(Path.Combine(pasta, "servidos", id + ".xml"));
                            resultados.Add(new GetDataResult { data = new Data { Item = dados.DocumentElement }, responseCode = "0" });
                        }
                        return Serializa(new GetDataResponse { getDataResult = resultados.ToArray() }, "getDataResponse");
                    }
                case "sendSyncResponseRequest":
                    {
                        SendSyncResponseRequest pedido = Le<SendSyncResponseRequest>(corpo);
                        File.WriteAllText(Path.Combine(pasta, "respostas", pedido.requestID + ".xml"), ((XmlElement)pedido.data.Item).OuterXml);
                        return Serializa(new SendSyncResponseResponse { responseCode = "0" }, "sendSyncResponseResponse");
                    }
            }
            throw new Exception("operacao desconhecida: " + corpo.LocalName);
        }

        /// <summary>
        /// Os arquivos novos de entrada, cada um com um id novo; passam para servidos/.
        /// </summary>
        private DataDescriptor[] Lista()
        {
            List<DataDescriptor> lista = new List<DataDescriptor>();
            String[] arquivos = Directory.GetFiles(Path.Combine(pasta, "entrada"), "*.xml");
            Array.Sort(arquivos);
            foreach (String arquivo in arquivos)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(arquivo);
                long id = ++proximoId;
                File.Move(arquivo, Path.Combine(pasta, "servidos", id + ".xml"));
                String tipo = doc.DocumentElement.LocalName;
                if (tipo.EndsWith("Request"))
                    tipo = tipo.Substring(0, tipo.Length - "Request".Length);
                lista.Add(new DataDescriptor { dataID = id, type = tipo, incomingDate = DateTime.Now, eventDate = DateTime.Now });
            }
            return lista.ToArray();
        }

        /// <summary>
        /// InitJob abre um job novo para a OS (sem OS, falha); TransferJobToAsm pede um job aberto ou
        /// transferido; FinishOrder pede um job transferido. Um job finalizado recusa qualquer operacao.
        /// </summary>
        private String Operacao(String operacao, XmlElement corpo)
        {
            if (operacao == "InitJob")
            {
                if (Texto(corpo, "OrderId") == null)
                    return Falha(3, "InitJob sem OS");
                String job = "J" + (proximoJob++).ToString("D6");
                estadoJob[job] = "aberto";
                return Sucesso("<JobId>" + job + "</JobId><MessageId>0</MessageId><MessageText>Job " + job +
                    " criado para a OS " + Texto(corpo, "OrderId") + "</MessageText>");
            }
            String jobId = Texto(corpo, "JobId") ?? "";
            String estado;
            estadoJob.TryGetValue(jobId, out estado);
            if (estado == "finalizado")
                return Falha(2, "Falha na execução da operação: o job [" + jobId + "] já foi finalizado");
            if (operacao == "TransferJobToAsm" && estado != null)
                estadoJob[jobId] = "transferido";
            else if (operacao == "FinishOrder" && estado == "transferido")
                estadoJob[jobId] = "finalizado";
            else
                return Falha(1, "O estado do processo no sistema de ordem de serviço não é válido para " + operacao + " [" + jobId + "]");
            return Sucesso("<JobId>" + jobId + "</JobId><MessageId>0</MessageId><MessageText>" + operacao + " do job " + jobId + " aceito</MessageText>");
        }

        private static String Sucesso(String conteudo)
        {
            return "<ext:sendSyncDataResponse xmlns:ext=\"" + Ext + "\"><ext:data><structuredData><Response xmlns=\"" + Msg + "\">" +
                conteudo + "</Response></structuredData></ext:data><ext:responseCode>0</ext:responseCode></ext:sendSyncDataResponse>";
        }

        /// <summary>
        /// Faults go out with HTTP status 200, because Atende sets no status unless an exception
        /// occurs; a SOAP 1.2 service sends an env:Receiver fault with status 500.
        /// </summary>
        private static String Falha(int id, String texto)
        {
            String t = System.Security.SecurityElement.Escape(texto);
            return "<env:Fault xmlns:env=\"" + Soap + "\"><env:Code><env:Value>env:Receiver</env:Value></env:Code><env:Reason><env:Text xml:lang=\"pt\">" + t +
                "</env:Text></env:Reason><env:Detail><ServiceFault xmlns=\"" + Msg + "\"><MessageId>" + id + "</MessageId><MessageText>" + t +
                "</MessageText></ServiceFault></env:Detail></env:Fault>";
        }

        private static String Texto(XmlElement e, String nome)
        {
            XmlNode no = e.SelectSingleNode(".//*[local-name()='" + nome + "']");
            return no != null ? no.InnerText : null;
        }

        private static T Le<T>(XmlElement corpo)
        {
            return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(corpo.LocalName) { Namespace = corpo.NamespaceURI }).Deserialize(new XmlNodeReader(corpo));
        }

        private static String Serializa(Object o, String raiz)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
                new XmlSerializer(o.GetType(), new XmlRootAttribute(raiz) { Namespace = Ext }).Serialize(w, o);
            return sb.ToString();
        }
    }
}
