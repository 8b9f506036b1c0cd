/*
 * Runs the persistent client against a real request flow: each test writes a request XML into the
 * entrada folder and starts ClientePersistente.Consulta on its own thread. It waits for a task row
 * in xeTarefas to reach situation 'D', then answers it with SQL and reads the response file named
 * after the task's dataid. Dms holds the shared folder and database, and Ambiente supplies the log
 * and the two queues the client is built with.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace MonitorXentry.Tests
{
    /// <summary>
    /// ClientePersistente e ThreadBanco atendendo as requisicoes enfileiradas no stand-in do servico
    /// remoto; o papel do DMS (devolver a tarefa com 'I') e feito com SQL.
    /// </summary>
    public class PersistenteTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh Ambiente, which
        /// Dispose releases.
        /// </summary>
        private readonly Ambiente amb = new Ambiente();
        /// <summary>
        /// Default namespace attribute appended right after the root element name of every request
        /// below.
        /// </summary>
        private const String Ns = " xmlns=\"http://com.daimler.retail.retacc/message/r1\"";

        public PersistenteTests()
        {
            Dms.Servico();
        }

        public void Dispose()
        {
            amb.Dispose();
        }

        /// <summary>
        /// Enfileira a requisicao, roda uma consulta do cliente e, quando a tarefa 'D' aparece, faz
        /// o papel do DMS com o SQL dado (null: o DMS nao responde). Devolve a resposta enviada.
        /// </summary>
        private String Atende(String requisicao, String sqlDms)
        {
            File.WriteAllText(Path.Combine(Dms.Pasta, "entrada", "requisicao.xml"), requisicao);
            var form = new MainForm { Parametros = Dms.Parametros() };
            var cliente = new Thread(new ClientePersistente(form, amb.Log, amb.FilaBanco, amb.FilaPersistente).Consulta);
            cliente.Start();
            // Polls up to 300 times at 100 ms, so for about 30 seconds, until the client creates
            // its task; if the task never appears the loop just ends and the later assertions
            // fail.
            for (int i = 0; i < 300 && Convert.ToInt64(Dms.Valor("select count(*) from xeTarefas where situacao = 'D'")) == 0; i++)
                Thread.Sleep(100);
            // An empty sqlDms still runs the update, so the task moves to 'I' with message 3
            // 'feito'; null skips both and leaves the task in 'D'.
            if (sqlDms != null)
                Dms.Executa(sqlDms + "; update xeTarefas set situacao = 'I', messageid = 3, messagetext = 'feito' where situacao = 'D'");
            // The client thread must end within 90 seconds, including the null case where nothing
            // ever answers it.
            Assert.True(cliente.Join(90000));
            String dataId = (String)Dms.Valor("select dataid from xeTarefas");
            return File.ReadAllText(Path.Combine(Dms.Pasta, "respostas", dataId + ".xml"));
        }

        [Fact]
        public void GetPricesDevolveOsPrecosQueODmsGravou()
        {
            String resposta = Atende("<GetPricesRequest" + Ns + "><OrderId>OS9</OrderId><Parts><InternalId>p1</InternalId><Number>A1</Number>" +
                "<Quantity>2</Quantity></Parts><WorkItems><Number>W1</Number></WorkItems><ServicePackages><Number>PK1</Number></ServicePackages></GetPricesRequest>",
                "update xePart set NetLocalPrice = 10.5, Currency = 'BRL'; update xePackage set GrossLocalPrice = 99");
            // The 10.5 written by the update is expected back with two decimals, right after the
            // part's Number.
            Assert.Contains("<Number>A1</Number><NetLocalPrice>10.50</NetLocalPrice>", resposta);
            Assert.Contains("<GrossLocalPrice>99.00</GrossLocalPrice>", resposta);
            Assert.Equal("S", Dms.Valor("select situacao from xeTarefas"));
            Assert.Equal(2, Convert.ToInt32(Dms.Valor("select operacao from xeTarefas")));
        }

        [Fact]
        public void TransferJobToDmsGravaOJobComOIdRecebido()
        {
            String resposta = Atende("<TransferJobToDmsRequest" + Ns + "><JobId>J77</JobId><Job><Note>nota</Note><Order><OrderId>OS10</OrderId></Order>" +
                "<Vehicle><FIN xmlns=\"http://com.daimler.retail.retacc/message/types/r1\">WDB9</FIN></Vehicle></Job></TransferJobToDmsRequest>", "");
            Assert.Contains("feito", resposta);
            Assert.Equal("J77", Dms.Valor("select Number from xeJob where OrderId = 'OS10'"));
            Assert.Equal("WDB9", Dms.Valor("select FIN from xeVehicle"));
            Assert.Equal("S", Dms.Valor("select situacao from xeTarefas"));
        }

        [Fact]
        public void GetDmsSettingsDevolveOsCodigosDeFaturamento()
        {
            String resposta = Atende("<GetDmsSettingsRequest" + Ns + " />",
                "insert into xeInvoiceCode values ('A1', 'cliente')");
            Assert.Contains("<InvoiceCodeID>A1</InvoiceCodeID><Description>cliente</Description>", resposta);
        }

        [Fact]
        public void DmsQueNaoRespondeDaRespostaDeErro()
        {
            // No SQL is passed, so the task is never answered; the client must still write a fault
            // response and leave the task in 'E'.
            String resposta = Atende("<GetDmsSettingsRequest" + Ns + " />", null);
            Assert.Contains("<ServiceFault", resposta);
            Assert.Contains("não respondeu", resposta);
            Assert.Equal("E", Dms.Valor("select situacao from xeTarefas"));
        }
    }
}
