/*
 * Runs a database worker loop: it takes RequisicaoFila items from one shared queue, dispatches
 * each on its Comando string to DAO calls, and puts a RespostaFila on one of three reply queues
 * picked by the request's Origem character. The queues are shared with other threads, and every
 * Enqueue or Dequeue here locks the queue object itself. Filial and empresa are kept from the last
 * Conecta request and passed to later task queries, so Conecta has to be handled before those
 * commands. The loop runs until an Interrompe request closes the connection and returns.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Data.Common;
using System.IO;

using xentry2;
using xentry2.utils;
using xentry2.modelo;
using xentry2.dao;

namespace MonitorXentry
{
    /// <summary>
    /// Owns none of its queues: the request queue and all three reply queues are handed in by the
    /// constructor and read or written under a lock on each queue.
    /// </summary>
    public class ThreadBanco
    {
        /// <summary>
        /// Optional writer; any write here is guarded by a null check and a lock on the writer
        /// itself.
        /// </summary>
        private StreamWriter log;
        /// <summary>
        /// Input queue; requests are taken from it one at a time, in arrival order.
        /// </summary>
        private Queue<RequisicaoFila> filaBanco;
        /// <summary>
        /// Reply queue for requests whose Origem is 'f'.
        /// </summary>
        private Queue<RespostaFila> filaPrincipal;
        /// <summary>
        /// Reply queue for requests whose Origem is 'p'.
        /// </summary>
        private Queue<RespostaFila> filaPersistente;
        /// <summary>
        /// Reply queue for requests whose Origem is 'm'.
        /// </summary>
        private Queue<RespostaFila> filaMonitor;
        /// <summary>
        /// Passed unchanged to the TarefaDAO listing calls for history, pending and monitor tasks.
        /// </summary>
        private Boolean homologacao;
        private Boolean recursoSeguranca;

        /// <summary>
        /// Thread responsavel pela comunicacao com o banco de dados.
        /// Comunica principalmente atraves das filas prinipal, persitente e monitor, recebendo requisicoes e respondendo com status e informacoes.
        /// </summary>
        public ThreadBanco(StreamWriter log, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaPrincipal,
                Queue<RespostaFila> filaPersistente, Queue<RespostaFila> filaMonitor, Boolean homologacao)
        {
            // Only references are stored, so the queues here are the same instances the other
            // threads enqueue into and dequeue from.
            this.log = log;
            this.filaBanco = filaBanco;
            this.filaPrincipal = filaPrincipal;
            this.filaPersistente = filaPersistente;
            this.filaMonitor = filaMonitor;
            this.homologacao = homologacao;
        }

        /// <summary>
        /// Metodo responsavel por retirar requisicoes da fila, executar e colocar respostas nas filas.
        /// Recebe requisicoes como objeto generico, e faz a leitura de parametros e coomandos de acordo com enumerado de requisicao.
        /// Trabalha com parametros genericos, podendo contar com mais de um parametro se precisar, bastando transformar o campo dados em um array, ou usar o campo extra para passagem de parametros extras.
        /// Distribui as respostas nas filas de resposta de acordo com a origem da requisicao.
        /// Responde com objetos genericos, os objetos de envelope e de corpo das operacoes do xentry.
        /// </summary>
        public void Run()
        {
            // Naming the thread lets the start-up log line below and a debugger identify it.
            Thread.CurrentThread.Name = "Banco";

            // A null log simply skips the start-up line; the writer is also passed to several DAO
            // calls below.
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine("Thread banco:" + Thread.CurrentThread.ManagedThreadId + " " + Thread.CurrentThread.Name);
                }
            }

            // Set by Conecta and kept for the life of the loop; before any Conecta both are null
            // and later commands receive null filial and empresa.
            String filialH = null;
            String empresaH = null;

            while (true)
            {
                RequisicaoFila requisicao = null;
                // Polls every 10 ms instead of blocking, so an idle worker still wakes up about a
                // hundred times a second. Other threads use these queues at the same time, so each
                // Enqueue and Dequeue takes a lock on the queue itself.
                while (filaBanco.Count == 0)
                {
                    Thread.Sleep(10);
                }

                // The count is read outside the lock; only the Dequeue itself runs under the lock
                // on filaBanco.
                lock (filaBanco) requisicao = filaBanco.Dequeue();
                // Starts as a success; the catch block replaces it with a new object marked as
                // failed.
                RespostaFila resposta = new RespostaFila();
                resposta.Status = true;

                // Tracks an open transaction for the catch block; it is reset to null right after
                // each Commit, so a failure in a later step never tries to roll back committed
                // work.
                DbTransaction trans = null;

                try
                {
                    // Commands are matched as exact, case-sensitive strings; an unknown command
                    // matches no case and is still answered with Status true and no Dados.
                    switch (requisicao.Comando)
                    {
                        case "Conecta":
                            {
                                // Dados must be a Parametros here; any other type throws
                                // InvalidCastException, which is caught and sent back as a failed
                                // response.
                                Parametros login = (Parametros)requisicao.Dados;

                                filialH = login.Filial;
                                empresaH = login.Empresa;

                                // Opens the shared BancoDados.Conexao that the later commands use
                                // directly.
                                BancoDados.Conecta(
                                    login.BancoTipo, login.BancoHost, login.BancoDataBase, login.BancoUser, login.BancoPasswd, log
                                    );

                                break;
                            }

                        case "CarregaHistorico":
                            {
                                List<Tarefa> tarefas =
                                    TarefaDAO.ListaHistorico(filialH, empresaH, homologacao);

                                resposta.Dados = tarefas;

                                break;
                            }

                        case "GetPrices":
                            {
                                GetPricesRequestType dados = (GetPricesRequestType)requisicao.Dados;
                                string requestId = (string)requisicao.Extra;

                                // The three inserts share one transaction, so the parts, work
                                // items and packages of the order are stored together or, on an
                                // error, all rolled back.
                                trans = BancoDados.Conexao.BeginTransaction();

                                PartDAO.InsertPartsGetPrices(dados.Parts, dados.OrderId, BancoDados.Conexao, trans);
                                WorkItemDAO.InsertItemsGetPrices(dados.WorkItems, dados.OrderId, BancoDados.Conexao, trans);
                                PackageDAO.InsertPackagesGetPrices(dados.ServicePackages, dados.OrderId, BancoDados.Conexao, trans);

                                trans.Commit();
                                trans = null;

                                // The task row is written after the commit with status "D" and the
                                // request id from Extra; if this call fails, the inserts above
                                // stay committed.
                                TarefaDAO.Nova(Operacao.GET_PRICES, "D", requestId, dados.OrderId, filialH, empresaH);

                                break;
                            }

                        case "GetPricesResp":
                            {
                                // Fills parts, work items and packages, looked up by the request
                                // id, into the object passed in Dados; resposta.Dados is left
                                // unset, so the caller sees the result only through its own
                                // reference to that object.
                                GetPricesResponseType dados = (GetPricesResponseType)requisicao.Dados;
                                string requestId = (string)requisicao.Extra;

                                dados.Parts = PartDAO.GetPricesParts(requestId, log);
                                dados.WorkItems = WorkItemDAO.GetPricesWorkItems(requestId);
                                dados.ServicePackages = PackageDAO.GetPricesPackages(requestId);

                                break;
                            }

                        case "TransferJobToDms":
                            {
                                TransferJobToDmsRequestType dados = (TransferJobToDmsRequestType)requisicao.Dados;
                                string requestId = (string)requisicao.Extra;

                                trans = BancoDados.Conexao.BeginTransaction();

                                // Uses the static Resposta.JobId as the job id; the update is
                                // committed in its own transaction before the task row is written.
                                JobDAO.Atualiza(dados.Job, Resposta.JobId, BancoDados.Conexao, trans, log);

                                trans.Commit();
                                trans = null;

                                TarefaDAO.Nova(Operacao.TRANSFER_JOBTODMS, "D", requestId, dados.Job.Order.OrderId, filialH, empresaH);

                                break;
                            }

                        case "GetDmsSettings":
                            {
                                string requestId = (string)requisicao.Extra;
                                // Only records a task with status "D" and a null order id; nothing
                                // is read back for this command.
                                TarefaDAO.Nova(Operacao.GET_DMSSETTINGS, "D", requestId, null, filialH, empresaH);

                                break;
                            }

                        case "GetDmsSettingsResp":
                            {
                                resposta.Dados = TipoOsDAO.GetInvoiceCodes();

                                break;
                            }

                        case "InitJob":
                            {
                                String os = (string)requisicao.Extra;

                                InitJobRequestType args = (InitJobRequestType)requisicao.Dados;
                                // As with GetPricesResp, the loaded job is stored into the
                                // request's Dados object, not into resposta.Dados.
                                args.Job = JobDAO.GetJob(os, log);

                                break;
                            }

                        case "AtualizaId":
                            {
                                String id = (string)requisicao.Dados;
                                String os = (string)requisicao.Extra;

                                // Dados carries the new id and Extra carries the order number.
                                JobDAO.AtualizaId(os, id);

                                break;
                            }

                        case "FinishOrder":
                            {
                                String os = (string)requisicao.Extra;

                                FinishOrderRequestType args = (FinishOrderRequestType)requisicao.Dados;

                                FinishOrderRequestTypeJob jobf = JobDAO.GetJobFinish(os);
                                args.Job = jobf;

                                // JobAndServiceData is read from a static member of JobDAO right
                                // after GetJobFinish has run for this order; the assembled job
                                // stays in the request object.
                                jobf.JobAndServiceData = JobDAO.JobAndServiceData;
                                jobf.CustomerConcern = CustomerConcernDAO.GetCustomerConcernsFinish(os);
                                jobf.ServiceMeasure = ServiceMeasureDAO.GetServiceMeasures(os);
                                jobf.Order = OrderDAO.GetOrderFinish(os);

                                TypeVehicle vehicle = VehicleDAO.GetVehicle(os);
                                jobf.Vehicle = vehicle;
                                
                                TypeRegistration registration = new TypeRegistration();
                                // RegistrationNumber is read from a static member of VehicleDAO
                                // right after GetVehicle for the same order.
                                registration.Number = VehicleDAO.RegistrationNumber ;
                                jobf.Registration = registration;
                                jobf.Customer = CustomerDAO.GetCustomerOrg(os);

                                break;
                            }

                        case "TransferJobToAsm":
                            {
                                String os = (string)requisicao.Extra;
                                TransferJobToAsmRequestType args = (TransferJobToAsmRequestType)requisicao.Dados;

                                // Same assembly as FinishOrder, but with the ToAsm lookups for
                                // job, concerns and order, and CustomerDAO.GetCustomer instead of
                                // GetCustomerOrg.
                                TransferJobToAsmRequestTypeJob job = JobDAO.GetJobToAsm(os);
                                args.Job = job;

                                job.JobAndServiceData = JobDAO.JobAndServiceData;
                                job.CustomerConcern = CustomerConcernDAO.GetCustomerConcernsToAsm(os);
                                job.ServiceMeasure = ServiceMeasureDAO.GetServiceMeasures(os);
                                job.Order = OrderDAO.GetOrderToAsm(os);

                                TypeVehicle vehicle = VehicleDAO.GetVehicle(os);
                                job.Vehicle = vehicle;
                                
                                TypeRegistration registration = new TypeRegistration();
                                registration.Number = VehicleDAO.RegistrationNumber;
                                job.Registration = registration;
                                job.Customer = CustomerDAO.GetCustomer(os);

                                break;
                            }

                        case "AtualizaTarefa":
                            {
                                Tarefa tarefa = (Tarefa)requisicao.Dados;
                                String os = (string)requisicao.Extra;
                                // Starts as "D", so a Situacao outside the five cases below is
                                // stored as "D".
                                String status = "D";

                                // Maps the task state to the one-letter status code stored in the
                                // database, e.g. PENDENTE_INTEGRADOR becomes "I".
                                switch (tarefa.Situacao)
                                {
                                    case Situacao.PENDENTE_DMS:
                                        status = "D";
                                        break;

                                    case Situacao.PENDENTE_INTEGRADOR:
                                        status = "I";
                                        break;

                                    case Situacao.PROCESSADO_ERRO:
                                        status = "E";
                                        break;

                                    case Situacao.PROCESSANDO:
                                        status = "P";
                                        break;

                                    case Situacao.PROCESSADO_SUCESSO:
                                        status = "S";
                                        break;
                                }

                                // Writes the status together with both message pairs from the
                                // task, the order from Extra and the current filial and empresa.
                                TarefaDAO.Atualiza(tarefa.Id, tarefa.DataId, status, os, tarefa.MessageId, tarefa.MessageText, 
                                     tarefa.MessageIdDms, tarefa.MessageTextDms, filialH, empresaH, log);

                                break;
                            }

                        case "AguardaDms":
                            {
                                String requestId = (string)requisicao.Extra;

                                int exitId=-1;
                                string exitMsg="";
                                // exitId and exitMsg start at -1 and empty and are filled through
                                // the ref parameters.
                                int idTarefa = TarefaDAO.AguardaTarefa(requestId, filialH, empresaH, ref exitId, ref exitMsg, log);

                                // Sent as one colon-joined string, e.g. "1:-1:" for idTarefa 1 with no
                                // exit id. A message holding ':' cannot be told apart when split.
                                String resultado = idTarefa + ":" + exitId + ":" + exitMsg;
                                resposta.Dados = resultado;

                                break;
                            }

                        case "UltimaAlteracao":
                            {
                                // Uses the filial and empresa from the last Conecta; the DateTime
                                // is sent back as Dados.
                                DateTime dataUlt = TarefaDAO.UltimaAlteracao(filialH, empresaH, log);
                                resposta.Dados = dataUlt;
                                break;
                            }

                        case "ListaPendentes":
                            {
                                // Int32.Parse throws ArgumentNullException if no Conecta has set
                                // filialH and FormatException if it is not numeric; either is sent
                                // back as a failed response.
                                resposta.Dados = TarefaDAO.ListaPendentes(BancoDados.Conexao, Int32.Parse(filialH), empresaH, homologacao);
                                break;
                            }

                        case "ListaTarefas":
                            {
                                List<Tarefa> tarefas = TarefaDAO.ListaMonitor(filialH, empresaH, homologacao);

                                //deixa pronto para responder
                                resposta.Dados = tarefas;

                                break;
                            }

                        case "GetVersao":
                            {
                                String versao = VersaoDao.GetVersao();

                                resposta.Dados = versao;

                                break;
                            }

                        case "Interrompe":
                            {
                                //fecha a conexao do banco
                                BancoDados.Conexao.Close();
                                // Returns before any response is built, so the requester gets no
                                // reply and the thread ends; requests still in filaBanco are left
                                // unread.
                                return;
                            }
                    }

                    //monta resposta para envio
                    resposta.Comando = requisicao.Comando;
                    // Origem picks the reply queue; any character other than 'f', 'p' or 'm'
                    // leaves the response built but not queued.
                    switch (requisicao.Origem)
                    {
                        case 'f':
                            lock (filaPrincipal) filaPrincipal.Enqueue(resposta);
                            break;
                        case 'p':
                            lock (filaPersistente) filaPersistente.Enqueue(resposta);
                            break;
                        case 'm':
                            lock (filaMonitor) filaMonitor.Enqueue(resposta);
                            break;
                    }
                }
                catch (Exception ex)
                {
                    //rollback no banco
                    if (trans != null)
                    {
                        // Only reached while a transaction is still open, that is, after a failure
                        // between BeginTransaction and Commit.
                        trans.Rollback();
                    }

                    // A new object is used, so Comando is not set on error responses; the caller
                    // gets Status false and the exception itself in Dados.
                    resposta = new RespostaFila();
                    resposta.Status = false;
                    resposta.Dados = ex;

                    //deixa pronto para responder
                    switch (requisicao.Origem)
                    {
                        case 'f':
                            lock (filaPrincipal) filaPrincipal.Enqueue(resposta);
                            break;
                        case 'p':
                            lock (filaPersistente) filaPersistente.Enqueue(resposta);
                            break;
                        case 'm':
                            lock (filaMonitor) filaMonitor.Enqueue(resposta);
                            break;
                    }

                }
            } // fim do while true

        }
    }
}
