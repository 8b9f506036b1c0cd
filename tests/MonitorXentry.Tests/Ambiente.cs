/*
 * Gives the tests a shared setup. Dms reads and writes the test database directly through
 * MySqlConnector, standing in for the DMS that records orders and tasks, and starts the in-process
 * remote service. Ambiente runs a ThreadBanco on a background thread with its four queues and
 * connects it. Tests send requests through Pede, which enqueues on FilaBanco and polls the reply
 * queue picked by the origin character. The queues, the database and the service are shared, so
 * the assembly attribute turns off xUnit's parallel runs, and each Ambiente empties the tables
 * before its thread starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using MonitorXentry;
using MySqlConnector;
using xentry2.utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MonitorXentry.Tests
{
    /// <summary>
    /// O banco de testes (o stand-in MariaDB), lido e escrito por fora do programa, no papel do DMS.
    /// </summary>
    public static class Dms
    {
        public const String Url = "http://127.0.0.1:8091/servico";
        /// <summary>
        /// Folder handed to the service when it starts; the InitJob test reads registra.log from
        /// it.
        /// </summary>
        public static readonly String Pasta = Path.Combine(Path.GetTempPath(), "servico-remoto-testes");
        /// <summary>
        /// Static, so once it is set, every later Servico call in the process returns at once.
        /// </summary>
        private static ServicoRemoto.Servidor servidor;

        public static void Executa(String sql)
        {
            using (var c = new MySqlConnection("Server=127.0.0.1;Database=xentry;User ID=xentry;Password=xentry"))
            {
                c.Open();
                // Each non-blank piece between semicolons runs as its own command on the one
                // connection, in order, so a script like the five inserts in Os runs statement by
                // statement and a failing statement stops the rest.
                foreach (String comando in sql.Split(';'))
                    if (comando.Trim() != "")
                        new MySqlCommand(comando, c).ExecuteNonQuery();
            }
        }

        public static Object Valor(String sql)
        {
            using (var c = new MySqlConnection("Server=127.0.0.1;Database=xentry;User ID=xentry;Password=xentry"))
            {
                c.Open();
                // ExecuteScalar gives the first column of the first row, or null when the query
                // returns no rows.
                return new MySqlCommand(sql, c).ExecuteScalar();
            }
        }

        public static void Limpa()
        {
            // Also clears ger_dbversao, so version rows that one test inserts do not change what
            // GetVersao returns in the next.
            foreach (String t in new[] { "xeTarefas", "xeJob", "xeOrder", "xeCustomerConcern", "xeDefectKey", "xeServiceMeasure",
                "xePart", "xeWorkItem", "xePackage", "xeVehicle", "xeCustomer", "xeInvoiceCode", "ger_dbversao" })
                Executa("delete from " + t);
        }

        public static void Conecta()
        {
            // Opens BancoDados' static connection to the same database Executa uses, so DAO tests
            // can call the DAOs without a ThreadBanco.
            BancoDados.Conecta("O", "127.0.0.1:3306", "xentry", "xentry", "xentry", null);
        }

        /// <summary>
        /// Sobe o stand-in do servico remoto neste processo, uma vez, com Registra apontado para ele.
        /// </summary>
        public static void Servico()
        {
            if (servidor != null) return;
            // Removes files left by an earlier run, so registra.log only holds entries written by
            // this process.
            if (Directory.Exists(Pasta)) Directory.Delete(Pasta, true);
            servidor = new ServicoRemoto.Servidor(8091, Pasta);
            servidor.Inicia();
            // Points the LINXREGISTRA variable at the same service, whose records are the ones
            // written to registra.log in Pasta.
            Environment.SetEnvironmentVariable("LINXREGISTRA", "http://127.0.0.1:8091/registra");
        }

        public static Parametros Parametros()
        {
            // Matches the database that Conecta opens and the service URL; Gssn "12345" is the
            // same value Envia passes to Transmite.
            return new Parametros
            {
                BancoTipo = "O", BancoHost = "127.0.0.1:3306", BancoDataBase = "xentry", BancoUser = "xentry", BancoPasswd = "xentry",
                Filial = "1", Empresa = "", Usuario = "usuario", UsuarioDms = "dms", Senha = "senha", ServiceType = "Xentry",
                Timeout = "1", UrlWebService = Url, Gssn = "12345"
            };
        }

        /// <summary>
        /// Uma OS completa com job, como o DMS a grava.
        /// </summary>
        public static void Os(String os)
        {
            // Adds a version row and one row each in xeOrder, xeJob, xeVehicle and xeCustomer for
            // the order. The job number is 'X', which the ClienteWs tests expect to stay in place
            // after a failed InitJob and which the service reports as a job it never started.
            Executa("insert into ger_dbversao values ('v07.30.00');" +
                "insert into xeOrder values ('" + os + "', sysdate, null, 'S', 'orcamento', 'N', null, 'dinheiro', 150.75, 'BRL', 'normal', 'Ana');" +
                "insert into xeJob values ('" + os + "', 'X', 'N', 'patio', 'K12', 'N', null, 'nota', 'coment', 12, 34500, 'km');" +
                "insert into xeVehicle values ('" + os + "', 'WDB1234567', 'ABC1234', sysdate, 'M1');" +
                "insert into xeCustomer values ('" + os + "', 'C1', 'Sr', 'Joao', 'Silva', null, 'j@x', '1199', null, 'S', null, 'N', null)");
        }

        public static void Tarefa(int operacao, String situacao, String os, String dataId)
        {
            // The id comes from seq_tarefa and the branch is fixed at 1; callers pass the numeric
            // operation, such as (int)Operacao, and the one-letter situation.
            Executa(String.Format("insert into xeTarefas (tarefaid, datacriacao, operacao, situacao, orderid, dataid, dataalteracao, filial) " +
                "values (seq_tarefa.nextval, sysdate, {0}, '{1}', '{2}', '{3}', sysdate, 1)", operacao, situacao, os, dataId));
        }
    }

    /// <summary>
    /// A ThreadBanco rodando com as suas filas, ja conectada, como o MainForm a inicia.
    /// </summary>
    public sealed class Ambiente : IDisposable
    {
        /// <summary>
        /// Requests for the thread; each reply goes back on the queue that matches the request's
        /// Origin.
        /// </summary>
        public readonly Queue<RequisicaoFila> FilaBanco = new Queue<RequisicaoFila>();
        public readonly Queue<RespostaFila> FilaPrincipal = new Queue<RespostaFila>();
        public readonly Queue<RespostaFila> FilaMonitor = new Queue<RespostaFila>();
        public readonly Queue<RespostaFila> FilaPersistente = new Queue<RespostaFila>();
        /// <summary>
        /// AutoFlush writes each log line to the temp file as soon as it is written.
        /// </summary>
        public readonly StreamWriter Log = new StreamWriter(Path.GetTempFileName()) { AutoFlush = true };
        private readonly Thread thread;

        public Ambiente(Boolean homologacao = false)
        {
            // Runs before the thread starts, so the thread never reads rows left over from an
            // earlier test.
            Dms.Limpa();
            thread = new Thread(new ThreadBanco(Log, FilaBanco, FilaPrincipal, FilaPersistente, FilaMonitor, homologacao).Run);
            thread.IsBackground = true;
            thread.Start();
            // Connects through origin 'f' using Dms.Parametros; if the connect fails, the assert
            // makes the constructor, and the test, fail.
            Assert.True(Pede('f', "Conecta", Dms.Parametros()).Status);
        }

        public Queue<RespostaFila> Fila(Char origem)
        {
            // 'f' selects FilaPrincipal and 'm' selects FilaMonitor; any other character, such as
            // 'p', selects FilaPersistente.
            return origem == 'f' ? FilaPrincipal : origem == 'm' ? FilaMonitor : FilaPersistente;
        }

        public RespostaFila Pede(Char origem, String comando, Object dados = null, Object extra = null)
        {
            // A reply is tied to its request only by which queue it lands on, so callers wait for
            // each reply before sending the next request on that origin.
            FilaBanco.Enqueue(new RequisicaoFila { Origem = origem, Comando = comando, Dados = dados, Extra = extra });
            return Espera(Fila(origem));
        }

        public static RespostaFila Espera(Queue<RespostaFila> fila)
        {
            // Polls every 10 ms, up to 3000 times, which is about 30 seconds; if nothing arrives,
            // Assert.NotEmpty fails the test.
            for (int i = 0; i < 3000 && fila.Count == 0; i++)
                Thread.Sleep(10);
            Assert.NotEmpty(fila);
            return fila.Dequeue();
        }

        public void Dispose()
        {
            // Interrompe ends the thread's loop; the log is only disposed after Join confirms the
            // thread has stopped writing to it, within 5 seconds.
            FilaBanco.Enqueue(new RequisicaoFila { Origem = 'f', Comando = "Interrompe" });
            Assert.True(thread.Join(5000));
            Log.Dispose();
        }
    }
}
