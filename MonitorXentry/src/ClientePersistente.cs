/*
 * Polls the remote web service every two seconds for requests not yet fetched for this branch's
 * Gssn, and answers them one at a time on its own thread. Every database step goes through
 * ThreadBanco: Pede puts a command tagged 'p' on the shared filaBanco queue and takes the next
 * entry of filaPersistente as its answer, so only one command is outstanding at a time. For each
 * request, the message is read and handed to the database, and the DMS reply is awaited through
 * TarefaDAO.Aguarda. Then a result or a ServiceFault goes out with sendSyncResponse, and the task
 * is stored with "AtualizaTarefa". The log writer is shared with other threads and is locked for
 * each write here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using xentry2;
using xentry2.dao;
using xentry2.modelo;
using xentry2.operacoes;
using xentry2.utils;
using xentry2.wsext;

namespace MonitorXentry
{
    /// <summary>
    /// Atende as requisicoes que o servico remoto envia ao DMS (GetPrices, TransferJobToDms,
    /// GetDmsSettings): grava a tarefa pela ThreadBanco (origem 'p'), espera o DMS responder e
    /// devolve a resposta com sendSyncResponse.
    /// </summary>
    public class ClientePersistente
    {
        private MainForm form;
        private StreamWriter log;
        /// <summary>
        /// Shared with the other threads that send commands to ThreadBanco, which is why each
        /// enqueue here happens under its lock.
        /// </summary>
        private Queue<RequisicaoFila> filaBanco;
        /// <summary>
        /// Answers to this thread's commands; Pede takes them strictly in order, one per command
        /// sent.
        /// </summary>
        private Queue<RespostaFila> filaPersistente;

        public ClientePersistente(MainForm form, StreamWriter log, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaPersistente)
        {
            this.form = form;
            this.log = log;
            this.filaBanco = filaBanco;
            this.filaPersistente = filaPersistente;
        }

        /// <summary>
        /// Never returns: any exception out of Consulta, including one from sendSyncResponse, is
        /// logged, and the next poll starts two seconds later.
        /// </summary>
        public void Run()
        {
            Thread.CurrentThread.Name = "Persistente";
            while (true)
            {
                try
                {
                    Consulta();
                }
                catch (Exception ex)
                {
                    lock (log)
                    {
                        log.WriteLine(DateTime.Now.ToString() + " Persistente " + ex);
                    }
                }
                Thread.Sleep(2000);
            }
        }

        /// <summary>
        /// Busca as requisicoes novas para esta filial (Gssn) e atende cada uma.
        /// </summary>
        public void Consulta()
        {
            // A new proxy is made for each poll, with the URL read again from Parametros every
            // time.
            ExternalInterface ws = new ExternalInterface();
            ws.Url = form.Parametros.UrlWebService;
            GetDataListRequest pedido = new GetDataListRequest();
            pedido.addressee = new Addressee();
            pedido.addressee.gssn = form.Parametros.Gssn;
            pedido.onlyUnfetched = true;
            GetDataListResponse lista = ws.getDataList(pedido);
            // A missing descriptor array means there is nothing to answer; iterating it would
            // throw NullReferenceException.
            if (lista.dataDescriptor == null)
                return;
            // Requests are answered one after another. An exception that escapes Atende, from
            // sendSyncResponse or AtualizaTarefa, ends this pass, so the later descriptors are not
            // handled in it.
            foreach (DataDescriptor descritor in lista.dataDescriptor)
                Atende(ws, descritor);
        }

        private void Atende(ExternalInterface ws, DataDescriptor descritor)
        {
            String requestId = descritor.dataID.ToString();
            MainForm.InvocaAtualizaConsole(DateTime.Now.ToString("HH:mm:ss"), Color.Blue);
            MainForm.InvocaAtualizaConsole(String.Format(" Requisição {0} {1}...", requestId, descritor.type), Color.Black);

            // Id and MessageIdDms stay -1 unless the DMS answers, because AguardaDms sets
            // MessageIdDms only after a reply.
            Tarefa tarefa = new Tarefa();
            tarefa.Id = -1;
            tarefa.DataId = requestId;
            tarefa.MessageIdDms = -1;
            Object resposta;
            try
            {
                GetDataByIDRequest pedido = new GetDataByIDRequest();
                pedido.Items = new Object[] { descritor.dataID };
                // Takes the first result's data as an element. An empty result array or a
                // non-element item throws, and the catch below turns that into a fault reply.
                XmlElement mensagem = (XmlElement)ws.getDataByID(pedido).getDataResult[0].data.Item;
                switch (descritor.type)
                {
                    case "GetPrices":
                        {
                            GetPricesRequestType requisicao = Le<GetPricesRequestType>(mensagem);
                            // The order matters: the request is stored first so that AguardaDms
                            // can find the DMS reply by requestId, and the prices are read only
                            // after that reply.
                            Pede("GetPrices", requisicao, requestId);
                            AguardaDms(requestId, tarefa);
                            GetPricesResponseType precos = new GetPricesResponseType();
                            // Pede's return value is not used. The precos object itself is sent
                            // back, carrying whatever the database thread wrote into it for the
                            // request's OrderId.
                            Pede("GetPricesResp", precos, requisicao.OrderId);
                            resposta = precos;
                            break;
                        }
                    case "TransferJobToDms":
                        {
                            // a ThreadBanco le o id do job de Resposta.JobId
                            Resposta.Processa(mensagem.OuterXml, log);
                            Pede("TransferJobToDms", Le<TransferJobToDmsRequestType>(mensagem), requestId);
                            AguardaDms(requestId, tarefa);
                            TransferJobToDmsResponseType transferido = new TransferJobToDmsResponseType();
                            transferido.Notification = new TypeNotification();
                            // The notification echoes the DMS message id and text that AguardaDms
                            // copied into the task.
                            transferido.Notification.ID = tarefa.MessageIdDms.ToString();
                            transferido.Notification.Text = tarefa.MessageTextDms;
                            resposta = transferido;
                            break;
                        }
                    case "GetDmsSettings":
                        {
                            Pede("GetDmsSettings", null, requestId);
                            AguardaDms(requestId, tarefa);
                            GetDmsSettingsResponseType settings = new GetDmsSettingsResponseType();
                            // The second command carries no data and returns the invoice codes;
                            // the cast throws InvalidCastException if Dados holds another type.
                            settings.InvoiceCode = (GetDmsSettingsResponseTypeInvoiceCode[])Pede("GetDmsSettingsResp", null, null);
                            resposta = settings;
                            break;
                        }
                    default:
                        throw new Exception("Requisição desconhecida: " + descritor.type);
                }
                tarefa.Situacao = Situacao.PROCESSADO_SUCESSO;
            }
            catch (Exception ex)
            {
                // Every failure above lands here: XML that does not deserialize, an exception
                // rethrown by Pede, a DMS that never answered, or an unknown type.
                lock (log)
                {
                    log.WriteLine(ex.ToString());
                }
                tarefa.Situacao = Situacao.PROCESSADO_ERRO;
                tarefa.MessageId = 1;
                // Keeps at most 250 characters: a 300-character message becomes its first 250, and
                // a 40-character one is kept whole.
                tarefa.MessageText = ex.Message.Length > 250 ? ex.Message.Substring(0, 250) : ex.Message;
                // A null response selects the ServiceFault when the reply is built below.
                resposta = null;
            }

            SendSyncResponseRequest envio = new SendSyncResponseRequest();
            envio.requestID = descritor.dataID;
            envio.data = new Data();
            envio.data.Item = resposta != null ? Xml(resposta) : Falha(tarefa.MessageText);
            // The service's responseCode travels as Pede's extra argument, so the database thread
            // stores it with the task.
            String responseCode = ws.sendSyncResponse(envio).responseCode;

            // Runs only after the reply was sent. If sendSyncResponse throws, the task is not
            // updated and the console line ends without OK or ERRO.
            Pede("AtualizaTarefa", tarefa, responseCode);
            if (tarefa.Situacao == Situacao.PROCESSADO_SUCESSO)
                MainForm.InvocaAtualizaConsole("OK\r\n", Color.Green);
            else
                MainForm.InvocaAtualizaConsole("ERRO\r\n" + tarefa.MessageText + "\r\n", Color.Red);
        }

        /// <summary>
        /// Envia o comando a ThreadBanco e devolve os dados da resposta; lanca a excecao da resposta
        /// quando o comando falha.
        /// </summary>
        private Object Pede(String comando, Object dados, String extra)
        {
            // Enqueued under the lock because MainForm's threads add to filaBanco too.
            lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'p', Comando = comando, Dados = dados, Extra = extra });
            // Polls every 10 ms with no time limit, reading Count without the lock; the Dequeue
            // below takes the entry under it.
            while (filaPersistente.Count == 0)
            {
                Thread.Sleep(10);
            }
            RespostaFila resposta;
            lock (filaPersistente) resposta = filaPersistente.Dequeue();
            // A failed command carries its exception in Dados. Rethrowing it lets Atende's catch
            // turn it into a fault reply, or lets Run log it when the failure happens after the
            // send.
            if (!resposta.Status)
                throw (Exception)resposta.Dados;
            return resposta.Dados;
        }

        /// <summary>
        /// Espera o DMS devolver a tarefa (TarefaDAO.Aguarda) e guarda a mensagem dele na tarefa.
        /// </summary>
        private void AguardaDms(String requestId, Tarefa tarefa)
        {
            String situacao = null;
            int messageId = -1;
            String messageText = null;
            int idTarefa = TarefaDAO.Aguarda(requestId, ref situacao, ref messageId, ref messageText, log, filaBanco, filaPersistente);
            // A result of -1 from Aguarda means the DMS gave no reply; the exception reaches
            // Atende's catch and the service gets a fault.
            if (idTarefa == -1)
                throw new Exception("O DMS não respondeu a requisição " + requestId);
            tarefa.MessageIdDms = messageId;
            tarefa.MessageTextDms = messageText;
        }

        private static T Le<T>(XmlElement mensagem)
        {
            // XmlSerializer checks the element against T's root name and namespace; a different
            // root throws InvalidOperationException.
            return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(mensagem));
        }

        private static XmlElement Xml(Object resposta)
        {
            XmlDocument doc = new XmlDocument();
            // The response is serialized to text by SyncDataRequest.Serializa and parsed back, so
            // Data.Item holds an XmlElement as the incoming messages do.
            doc.LoadXml(SyncDataRequest.Serializa(resposta));
            return doc.DocumentElement;
        }

        /// <summary>
        /// A resposta de erro: um ServiceFault com o texto do erro.
        /// </summary>
        private static XmlElement Falha(String texto)
        {
            const String ns = "http://com.daimler.retail.retacc/message/r1";
            XmlDocument doc = new XmlDocument();
            // The element is created in a new document but not appended to it. MessageId is fixed
            // at 1, the value stored in tarefa.MessageId on failure, and InnerText escapes the
            // error text.
            XmlElement falha = doc.CreateElement("ServiceFault", ns);
            falha.AppendChild(doc.CreateElement("MessageId", ns)).InnerText = "1";
            falha.AppendChild(doc.CreateElement("MessageText", ns)).InnerText = texto;
            return falha;
        }
    }
}
