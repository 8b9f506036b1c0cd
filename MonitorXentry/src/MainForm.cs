/*
 * Main window that starts the background threads and keeps a task grid and a colored console up to
 * date. OnLoad opens the append-mode log and loads the parameters, then starts ThreadBanco, the
 * thread that runs database commands, and Principal. Principal connects and reads the DMS version,
 * and only then starts Monitor and the persistent client. After that it refreshes the grid
 * whenever the last-change timestamp moves. Each of these threads enqueues tagged commands on the
 * shared filaBanco under its lock and waits on its own reply queue. Closing the form sends
 * "Interrompe" and waits up to five seconds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using xentry2.modelo;
using xentry2.utils;

namespace MonitorXentry
{
    /// <summary>
    /// Janela do monitor: inicia a ThreadBanco, o monitor das tarefas pendentes e o cliente
    /// persistente, e mostra as tarefas e o console. As outras threads chegam a janela so pelos
    /// callbacks de Holder.cs.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Static so that threads without a reference to the form can write to its console; the
        /// last form constructed is the one used.
        /// </summary>
        private static MainForm instancia;

        public Parametros Parametros { get; set; }
        public String VersaoDms { get; set; }

        private readonly RichTextBox console = new RichTextBox();
        private readonly DataGridView grade = new DataGridView();
        private readonly Button botaoHistorico = new Button();
        private StreamWriter log;
        private readonly Queue<RequisicaoFila> filaBanco = new Queue<RequisicaoFila>();
        private readonly Queue<RespostaFila> filaPrincipal = new Queue<RespostaFila>();
        private readonly Queue<RespostaFila> filaMonitor = new Queue<RespostaFila>();
        private readonly Queue<RespostaFila> filaPersistente = new Queue<RespostaFila>();
        private Thread threadBanco;
        /// <summary>
        /// Set by the button on the UI thread and cleared by Principal; volatile so the loop sees
        /// the change. Several clicks within one loop pass cause a single load.
        /// </summary>
        private volatile Boolean pedeHistorico;

        public MainForm()
        {
            instancia = this;
            Text = "Monitor Xentry";
            Size = new Size(900, 600);

            botaoHistorico.Text = "Histórico";
            botaoHistorico.Dock = DockStyle.Top;
            botaoHistorico.Click += delegate { pedeHistorico = true; };

            grade.Dock = DockStyle.Fill;
            grade.ReadOnly = true;
            grade.AllowUserToAddRows = false;

            console.Dock = DockStyle.Bottom;
            console.Height = 200;
            console.ReadOnly = true;

            // The grid is added before the edge-docked controls so that it fills only the space
            // they leave; docking is laid out from the last control in the collection to the
            // first.
            Controls.Add(grade);
            Controls.Add(botaoHistorico);
            Controls.Add(console);
        }

        /// <summary>
        /// Escreve no console da janela, na cor dada, de qualquer thread.
        /// </summary>
        public static void InvocaAtualizaConsole(String text, Color cor)
        {
            MainForm form = instancia;
            // Text sent before the window has a handle, or when no form exists, is dropped;
            // BeginInvoke would throw without a handle.
            if (form == null || !form.IsHandleCreated)
                return;
            // BeginInvoke posts without waiting, so the calling threads never block on the UI;
            // posted texts are appended in the order they were posted.
            form.BeginInvoke(new AtualizaConsoleCallback(delegate (String t)
            {
                // Moving the caret to the end first makes the color apply only to the text
                // appended next.
                form.console.SelectionStart = form.console.TextLength;
                form.console.SelectionColor = cor;
                form.console.AppendText(t);
            }), text);
        }

        private void AtualizaGrid(List<Tarefa> tarefas)
        {
            grade.DataSource = tarefas;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            String pasta = AppDomain.CurrentDomain.BaseDirectory;
            // Opened in append mode beside the executable. AutoFlush writes each line through at
            // once, so logged lines are not held in the buffer.
            log = new StreamWriter(Path.Combine(pasta, "MonitorXentry.log"), true);
            log.AutoFlush = true;
            Parametros = new Parametros();
            // Loaded before any thread starts, since ThreadBanco, Principal and the persistent
            // client read these parameters.
            Parametros.CarregaParametros(Path.Combine(pasta, "MonitorXentry.xml"), log);

            threadBanco = new Thread(new ThreadBanco(log, filaBanco, filaPrincipal, filaPersistente, filaMonitor, Parametros.Homologacao).Run);
            // Background threads do not keep the process alive after the window closes.
            threadBanco.IsBackground = true;
            threadBanco.Start();

            Thread principal = new Thread(Principal);
            principal.IsBackground = true;
            principal.Start();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'f', Comando = "Interrompe" });
            // Waits at most five seconds for ThreadBanco to finish; closing goes on either way.
            threadBanco.Join(5000);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Unlike ClientePersistente.Pede, this does not throw on failure: the caller checks
        /// Status, and Dados then holds the exception.
        /// </summary>
        private RespostaFila Pede(String comando, Object dados)
        {
            lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'f', Comando = comando, Dados = dados });
            while (filaPrincipal.Count == 0)
            {
                Thread.Sleep(10);
            }
            lock (filaPrincipal) return filaPrincipal.Dequeue();
        }

        /// <summary>
        /// Conecta, le a versao do DMS, inicia as outras threads e mantem a grade atualizada.
        /// </summary>
        private void Principal()
        {
            Thread.CurrentThread.Name = "Principal";
            // If the connection fails, the thread ends here, so the monitor and the persistent
            // client are never started.
            RespostaFila resposta = Pede("Conecta", Parametros);
            if (!resposta.Status)
            {
                InvocaAtualizaConsole("Erro ao conectar: " + ((Exception)resposta.Dados).Message + "\r\n", Color.Red);
                return;
            }
            resposta = Pede("GetVersao", null);
            VersaoDms = (String)resposta.Dados;
            InvocaAtualizaConsole("Versão DMS: " + VersaoDms + "\r\n", Color.Black);

            Thread monitor = new Thread(Monitor);
            monitor.IsBackground = true;
            monitor.Start();
            Thread persistente = new Thread(new ClientePersistente(this, log, filaBanco, filaPersistente).Run);
            persistente.IsBackground = true;
            persistente.Start();

            // MinValue makes the first timestamp read differ from it, so the grid loads on the
            // first pass.
            DateTime ultimaAlteracao = DateTime.MinValue;
            while (true)
            {
                if (pedeHistorico)
                {
                    pedeHistorico = false;
                    // The history stays in the grid only until the last-change timestamp moves;
                    // then ListaTarefas replaces it.
                    resposta = Pede("CarregaHistorico", null);
                    if (resposta.Status)
                        BeginInvoke(new AtualizaGridCallback(AtualizaGrid), resposta.Dados);
                }
                resposta = Pede("UltimaAlteracao", null);
                // Dados is boxed, so Equals compares the DateTime values. A failed read leaves the
                // grid as it is.
                if (resposta.Status && !resposta.Dados.Equals(ultimaAlteracao))
                {
                    ultimaAlteracao = (DateTime)resposta.Dados;
                    resposta = Pede("ListaTarefas", null);
                    if (resposta.Status)
                        BeginInvoke(new AtualizaGridCallback(AtualizaGrid), resposta.Dados);
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Envia as tarefas pendentes, uma por vez; as do cliente persistente ficam com ele.
        /// </summary>
        private void Monitor()
        {
            Thread.CurrentThread.Name = "Monitor";
            while (true)
            {
                // One ListaPendentes is sent per pass, and its answer is awaited on the monitor's
                // own queue, filaMonitor.
                lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'm', Comando = "ListaPendentes" });
                while (filaMonitor.Count == 0)
                {
                    Thread.Sleep(10);
                }
                RespostaFila resposta;
                lock (filaMonitor) resposta = filaMonitor.Dequeue();
                if (resposta.Status)
                {
                    foreach (Tarefa tarefa in (List<Tarefa>)resposta.Dados)
                    {
                        // Only these three operations are sent from here. ClienteWs runs on this
                        // thread, one task after another, and uses filaMonitor for its own
                        // database commands, so a pass finishes before the next list is requested.
                        if (tarefa.Operacao == Operacao.INIT_JOB || tarefa.Operacao == Operacao.TRANSFER_JOBTOASM || tarefa.Operacao == Operacao.FINISH_ORDER)
                            new ClienteWs(this, tarefa, log, filaBanco, filaMonitor).Run();
                    }
                }
                // Two seconds pass between passes, also after a failed ListaPendentes.
                Thread.Sleep(2000);
            }
        }
    }
}
