/*
 * Runs one Tarefa against the web service and records the result through two shared queues. Run
 * builds the operation's message and SOAP envelope, sends it with Comunicacao.Transmite, passes
 * the reply to Resposta.Processa, and then reads the parsed fields back from Resposta. Each
 * database change is sent as a RequisicaoFila on filaBanco. Run then polls filaMonitor until a
 * RespostaFila appears and takes one off, so it blocks until something answers each request. Any
 * exception lands in the catch block, which marks the task as failed in the same way.
 */
using System;
using xentry2.modelo;
using xentry2.operacoes;
using System.Drawing;
using System.Threading;
using xentry2;
using xentry2.utils;
using System.Collections.Generic;
using System.IO;

namespace MonitorXentry
{
    /// <summary>
    /// Handles one task per instance; the constructor only stores references, and all the work
    /// happens in Run on whichever thread calls it.
    /// </summary>
    public class ClienteWs
    {
        /// <summary>
        /// Supplies Parametros (credentials, URL, timeout, Homologacao flag) and VersaoDms, which
        /// every message builder receives.
        /// </summary>
        private MainForm form;
        private Tarefa tarefa;
        /// <summary>
        /// Can be null; every write checks for that first and locks the writer, because other
        /// agents write to the same StreamWriter.
        /// </summary>
        private StreamWriter log;
        /// <summary>
        /// Requests for the database side are enqueued here under a lock on the queue itself.
        /// </summary>
        private Queue<RequisicaoFila> filaBanco;
        /// <summary>
        /// Replies to filaBanco requests are read here. Run only dequeues after Count shows an item
        /// is present.
        /// </summary>
        private Queue<RespostaFila> filaMonitor;

        public ClienteWs(MainForm form, Tarefa tarefa, StreamWriter log, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaMonitor)
        {
            this.form = form;
            this.tarefa = tarefa;
            this.log = log;
            this.filaBanco = filaBanco;
            this.filaMonitor = filaMonitor;
        }

        /// <summary>
        /// Takes the task through build, send, parse and persist. It never rethrows, so the caller
        /// always gets control back with the task already marked processed, either as success or as
        /// error.
        /// </summary>
        public void Run()
        {
            string titulo = String.Format(" Processando tarefa {0} {1}", tarefa.Id, tarefa.Operacao.ToString());
            if(log != null)
            {
                lock (log)
                {
                    log.WriteLine();
                    log.WriteLine("========== " + DateTime.Now.ToString("HH:mm:ss") + " Run() agente " + Thread.CurrentThread.ManagedThreadId + " " + titulo);
                }
            }
            // The timestamp and the title go to the console as two calls with different colours;
            // the OK or ERRO result is appended later by the outcome branches.
            MainForm.InvocaAtualizaConsole(DateTime.Now.ToString("HH:mm:ss"), Color.Blue);
            MainForm.InvocaAtualizaConsole(titulo + "...", Color.Black);
            try
            {
                string mensagem = null;
                string mensagemSoap = null;
                string operacao = null;
                // Each supported operation sets the operation name that is passed to GeraSoap and
                // Transmite, so the envelope and the transmission use the same name.
                switch (tarefa.Operacao)
                {
                    case Operacao.INIT_JOB:
                        operacao = "InitJob";
                        mensagem = InitJob.GeraMensagem(tarefa, form.Parametros.Usuario, form.Parametros.UsuarioDms, form.VersaoDms, filaBanco, filaMonitor, log);
                        mensagemSoap = SyncDataRequest.GeraSoap(mensagem, form.Parametros.Usuario, form.Parametros.Senha, operacao, form.Parametros.ServiceType, log);
                        break;
                    case Operacao.TRANSFER_JOBTOASM:
                        operacao = "TransferJobToAsm";
                        mensagem = TransferJobToAsm.GeraMensagem(tarefa, form.Parametros.Usuario, form.Parametros.UsuarioDms, form.VersaoDms, filaBanco, filaMonitor, log);
                        mensagemSoap = SyncDataRequest.GeraSoap(mensagem, form.Parametros.Usuario, form.Parametros.Senha, operacao, form.Parametros.ServiceType, log);
                        break;
                    case Operacao.FINISH_ORDER:
                        {
                            // FINISH_ORDER is refused when Homologacao is set. The exception goes
                            // to the catch block, which records it as the task's error, and
                            // nothing is sent.
                            if(form.Parametros.Homologacao)
                            {
                                throw new Exception("Essa operacao nao pode ser executada em homologacao");
                            }
                            operacao = "FinishOrder";
                            mensagem = FinishOrder.GeraMensagem(tarefa, form.Parametros.Usuario, form.Parametros.UsuarioDms, form.VersaoDms, filaBanco, filaMonitor, log);
                            mensagemSoap = SyncDataRequest.GeraSoap(mensagem, form.Parametros.Usuario, form.Parametros.Senha, operacao, form.Parametros.ServiceType, log);
                            break;
                        }
                }
                if (log != null)
                {
                    lock (log)
                    {
                        log.WriteLine();
                        log.WriteLine("===== REQUISICAO =====");
                        log.WriteLine(mensagemSoap);
                    }
                }
                string resultado = null;
                string timeoutMin = form.Parametros.Timeout;
                // The timeout is configured in minutes. A null or blank value gives 300000 ms; "3"
                // gives 3 × 60000 = 180000. A non-numeric value makes Parse throw, and a value
                // large enough to overflow Int32 makes checked throw OverflowException. Both are
                // handled by the catch block.
                Int32 timeoutMiliseconds = (timeoutMin == null || timeoutMin.Trim().Equals("")) ? 300000 : checked(Int32.Parse(timeoutMin) * 60000);

                if (log != null)
                {
                    lock (log)
                    {
                        // The log lock is held for the whole transmission, so Transmite's own log
                        // lines stay together and other agents wait for it to return. The
                        // third-to-last argument is "H" when the URL contains "int1" and "P"
                        // otherwise.
                        resultado = Comunicacao.Transmite(form.Parametros.UrlWebService, 
                                                          operacao, mensagemSoap, log, 
                                                          form.Parametros.Gssn, 
                                                          tarefa.Operacao.ToString(), 
                                                          form.Parametros.UrlWebService.Contains("int1") ? "H" : "P", 
                                                          "v01.07.03 44 - 03/11/2020 ", timeoutMiliseconds);
                    }
                }
                else
                {
                    resultado = Comunicacao.Transmite(form.Parametros.UrlWebService, 
                                                      operacao, 
                                                      mensagemSoap, 
                                                      log, 
                                                      form.Parametros.Gssn, 
                                                      tarefa.Operacao.ToString(), 
                                                      form.Parametros.UrlWebService.Contains("int1") ? "H" : "P", 
                                                      "v01.07.03 44 - 03/11/2020 ", timeoutMiliseconds);
                }
                if (log != null)
                {
                    lock (log)
                    {
                        log.WriteLine();
                        log.WriteLine("===== RESPOSTA =====");
                        log.WriteLine(resultado.Replace("\n", "\r\n"));
                    }
                }
                // Resposta is read after this call (ServiceFault, JobId, MessageId, MessageText,
                // ResponseCode), so those reads depend on Processa running first.
                Resposta.Processa(resultado, log);

                // se era inicio OS, atualiza JobId da OS
                RequisicaoFila requisicao = null;
                // Only INIT_JOB needs an extra step before the task update: the new JobId has to
                // be saved on the order first.
                switch (tarefa.Operacao)
                {
                    case Operacao.INIT_JOB:
                        // A fault reply brings no job, so the order keeps the id it has.
                        if (Resposta.ServiceFault != null) break;
                        // The AtualizaId request carries the JobId in Dados and the order's id in
                        // Extra. Its reply is dequeued and not inspected.
                        requisicao = new RequisicaoFila();
                        requisicao.Origem = 'm';
                        requisicao.Comando = "AtualizaId";
                        // The JobId comes from the Resposta just processed.
                        requisicao.Dados = Resposta.JobId;
                        requisicao.Extra = tarefa.OrderId;
                        lock (filaBanco) filaBanco.Enqueue(requisicao);
                        // This busy-wait polls every 10 ms and has no timeout, so Run stays here
                        // until a reply is queued.
                        while (filaMonitor.Count == 0)
                        {
                            Thread.Sleep(10);
                        }
                        lock (filaMonitor) filaMonitor.Dequeue();
                        break;
                }

                // FALHA SE error
                if (Resposta.ServiceFault != null)
                {
                    // mostra na tela e salva uma cópia no log
                    string mensagemErro = Resposta.MessageText;
                    // correcao stays empty unless one of the two known messages below matches; it
                    // ends up in MessageTextDms.
                    string correcao = "";
                    // A message that starts with this text is replaced by a fixed message and
                    // paired with the recovery steps to show the user.
                    if (mensagemErro.StartsWith("Falha na execução da operação"))
                    {

                        mensagemErro = "Falha na execução da operação. Bloqueado por outro usuário / sistema de edição.";
                        correcao = "Correção: Acesse o Portal Xentry Configurações->Configs de operação->Administração do " +
                                                             "Processo, Consulte a OS, encontre e execute a função \"Ativar o sistema de contrato\" " +
                                                             "Será habilitada na tela a função \"Arquivar\" Execute a função.";
                    }

                    if (mensagemErro.StartsWith("O estado do processo no sistema de ordem de serviço não é válido"))
                    {
                        // Takes the text between the first '[' and the next ']'. If the message
                        // has no '[', indexing [1] throws IndexOutOfRangeException, and the catch
                        // block records that exception instead of the service error.
                        string processo = mensagemErro.Split('[')[1].Split(']')[0];

                        mensagemErro = "O estado do processo no sistema de ordem de serviço não é válido. O trabalho ["
                            + processo + "] já está bloqueado pelo ASM";

                        correcao = "Correção: Acesse o Portal Xentry Configurações->Configs de operação->Administração do " +
                                                             "Processo, Consulte a OS, encontre e execute a função \"Ativar o sistema de contrato\".";

                    }
                    // The console and the log get the full message; only the stored copy is
                    // truncated below.
                    MainForm.InvocaAtualizaConsole("ERRO\r\n", Color.Red);
                    MainForm.InvocaAtualizaConsole(mensagemErro + "\r\n", Color.Red);
                    if (log != null)
                    {
                        lock (log)
                        {
                            log.WriteLine("===== ERRO ===== " + mensagemErro);
                        }
                    }
                    // Keeps the first 250 characters for storage; a 300-character message is
                    // stored as its first 250 characters.
                    if (mensagemErro.Length > 250) mensagemErro = mensagemErro.Substring(0, 250);

                    // atualiza status tarefa
                    tarefa.Situacao = Situacao.PROCESSADO_ERRO;
                    tarefa.MessageIdDms = -1;
                    tarefa.MessageTextDms = null;
                    tarefa.MessageId = Resposta.MessageId;
                    tarefa.MessageText = mensagemErro;
                    // Assigned after the null on the earlier line, so the stored value is the
                    // correction text, or "" when no known message matched.
                    tarefa.MessageTextDms = correcao;

                    // The task update carries ResponseCode in Extra. Its reply is dequeued but not
                    // checked, unlike the success branch below.
                    requisicao = new RequisicaoFila();
                    requisicao.Origem = 'm';
                    requisicao.Comando = "AtualizaTarefa";
                    requisicao.Dados = tarefa;
                    requisicao.Extra = Resposta.ResponseCode;
                    lock (filaBanco) filaBanco.Enqueue(requisicao);
                    while (filaMonitor.Count == 0)
                    {
                        Thread.Sleep(10);
                    }
                    lock (filaMonitor) filaMonitor.Dequeue();

                }
                else // GOOD RETURN FIM XENTRY
                {
                    // On success, MessageText is stored as returned, without the 250-character cut
                    // used on error paths.
                    tarefa.Situacao = Situacao.PROCESSADO_SUCESSO;
                    tarefa.MessageIdDms = -1;
                    tarefa.MessageTextDms = null;
                    tarefa.MessageId = Resposta.MessageId;
                    tarefa.MessageText = Resposta.MessageText;

                    requisicao = new RequisicaoFila();
                    requisicao.Origem = 'm';
                    requisicao.Comando = "AtualizaTarefa";
                    requisicao.Dados = tarefa;
                    requisicao.Extra = Resposta.ResponseCode;
                    lock (filaBanco) filaBanco.Enqueue(requisicao);
                    while (filaMonitor.Count == 0)
                    {
                        Thread.Sleep(10);
                    }
                    RespostaFila respostaBanco;
                    lock (filaMonitor) respostaBanco = filaMonitor.Dequeue();
                    // A failed database reply is rethrown as the Exception it carries in Dados.
                    // The catch block then marks the task as an error and enqueues a second
                    // AtualizaTarefa.
                    if(!respostaBanco.Status)
                    {
                        throw (Exception) respostaBanco.Dados;
                    }
                    if (log != null)
                    {
                        lock (log)
                        {
                            // The format items {0} and {1} are filled with MessageId and
                            // MessageText through the WriteLine(format, args) overload.
                            log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " agente " + Thread.CurrentThread.ManagedThreadId + " Mensagem {0} {1}", tarefa.MessageId, tarefa.MessageText);
                        }
                    }
                    
                    MainForm.InvocaAtualizaConsole("OK\r\n", Color.Green);

                }
                
            }
            catch (Exception ex)
            {
                // ex.Message goes to the console, while the log gets ex.ToString(), which includes
                // the exception type and stack trace.
                MainForm.InvocaAtualizaConsole("ERRO\r\n", Color.Red);
                MainForm.InvocaAtualizaConsole(ex.Message + "\r\n", Color.Red);
                string msg = ex.ToString();
                if (log != null)
                {
                    lock (log)
                    {
                        log.WriteLine(msg);
                    }
                }
                // Cuts the ToString text to its first 250 characters, the same limit used for
                // service errors.
                if (msg.Length > 250) msg = msg.Substring(0, 250);

                tarefa.Situacao = Situacao.PROCESSADO_ERRO;
                tarefa.MessageIdDms = -1;
                tarefa.MessageTextDms = null;
                // Failures that come from exceptions get MessageId 1, unlike service faults, which
                // keep the id from Resposta.
                tarefa.MessageId = 1;
                tarefa.MessageText = msg;

                // Extra takes whatever ResponseCode Resposta holds at this point, which may come
                // from an earlier call if this run failed before Processa.
                RequisicaoFila requisicao = new RequisicaoFila();
                requisicao.Origem = 'm';
                requisicao.Comando = "AtualizaTarefa";
                requisicao.Dados = tarefa;
                requisicao.Extra = Resposta.ResponseCode;
                lock (filaBanco) filaBanco.Enqueue(requisicao);
                // Waits for the reply to this last request just like the other paths, so Run does
                // not return until the database side has answered.
                while (filaMonitor.Count == 0)
                {
                    Thread.Sleep(10);
                }
                lock (filaMonitor) filaMonitor.Dequeue();
                
            }
        }

    }
}
