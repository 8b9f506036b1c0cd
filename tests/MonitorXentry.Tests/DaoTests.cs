/*
 * Tests the DAO classes directly against the test database over BancoDados' static connection,
 * with no ThreadBanco involved. The constructor empties the tables and connects again before every
 * test. Writes go through a transaction that the test opens and commits itself, and reads call the
 * DAO statics. Dms reads or changes rows from outside to play the DMS's part, for example by
 * filling in prices or handing a task back. Several DAO reads also set static members such as
 * JobDAO.Number, so the tests reset those before checking them.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using xentry2;
using xentry2.dao;
using xentry2.modelo;
using xentry2.utils;
using Xunit;

namespace MonitorXentry.Tests
{
    public class DaoTests
    {
        public DaoTests()
        {
            Dms.Limpa();
            Dms.Conecta();
        }

        /// <summary>
        /// Builds a job with one customer concern that carries a part, a work item and a package
        /// with its own part, plus a service measure whose package has a part, a vehicle and a
        /// registration, so every read-back below has a row to find.
        /// </summary>
        private static TransferJobToDmsRequestTypeJob Job(String os)
        {
            var parte = new TypePartWoPrices { Number = "P1", Quantity = 2, QuantitySpecified = true };
            return new TransferJobToDmsRequestTypeJob
            {
                VehicleLocation = "patio", Note = "nota",
                JobAndServiceData = new TypeJobAndServiceData { OperatingHours = "12", OdometerReading = "34500", OdometerUnit = "km" },
                Order = new TransferJobToDmsRequestTypeJobOrder { OrderId = os, CostEstimateFlag = true, CostEstimateFlagSpecified = true, CostEstimateNote = "orcamento", CostLimit = 150.75m, CostLimitSpecified = true },
                CustomerConcern = new[] { new TransferJobToDmsRequestTypeJobCustomerConcern {
                    // ExternalId "e1" is what GetCustomerConcernsToAsm returns later; DefectKey
                    // "DK1" is looked up in xeDefectKey to get its description.
                    ExternalId = "e1", Title = "ruido", DefectKey = new TypeDefectKey { Code = "DK1" },
                    CustomerStatement = new TypeCustomerStatement { Note = "faz barulho" },
                    Part = new[] { parte },
                    WorkItem = new[] { new TypeWorkItemWoPrices { Number = "W1" } },
                    ServicePackage = new[] { new TypeServicePackageCentralPrice { InternalId = "k1", Number = "PK1", NetCentralPrice = 10.5m, NetCentralPriceSpecified = true,
                        Part = new[] { new TypePartWoPrices { Number = "P2" } } } } } },
                ServiceMeasure = new[] { new TypeServiceMeasure { InternalId = "m1", ExternalId = "me1", Description = "revisao",
                    ServiceMeasurePackage = new TypeServiceMeasureServiceMeasurePackage { Number = "SMP1", Description = "pacote", Part = new[] { new TypePartWoPrices { Number = "P3" } } } } },
                Vehicle = new TypeVehicle { FIN = "WDB1", FirstRegistrationDate = new DateTime(2020, 1, 2, 3, 4, 5), FirstRegistrationDateSpecified = true },
                Registration = new TypeRegistration { Number = "ABC1234" },
            };
        }

        /// <summary>
        /// The final null fills Atualiza's last parameter; committing here is what lets the later
        /// reads and Dms queries see the rows.
        /// </summary>
        private static void Grava(TransferJobToDmsRequestTypeJob job, String jobId)
        {
            DbTransaction tr = BancoDados.Conexao.BeginTransaction();
            JobDAO.Atualiza(job, jobId, BancoDados.Conexao, tr, null);
            tr.Commit();
        }

        [Fact]
        public void JobGravadoVoltaNasLeiturasDoInitJobToAsmEFinish()
        {
            // Gives DK1 the description that GetJob should copy into DefectTypeDescription.
            Dms.Executa("insert into xeDefectKey values ('DK1', 'mecanico')");
            // Writes OS1 under job J1 and then again under J9; the Number assert below shows that
            // the second write replaced the first.
            Grava(Job("OS1"), "J1");
            // gravar de novo substitui as linhas da OS
            Grava(Job("OS1"), "J9");

            // Besides returning the job, GetJob sets the static JobDAO.Number and
            // JobDAO.JobAndServiceData, which the next asserts read.
            InitJobRequestTypeJob job = JobDAO.GetJob("OS1", null);
            Assert.Equal("J9", JobDAO.Number);
            Assert.Equal("patio", job.VehicleLocation);
            Assert.Equal("12", JobDAO.JobAndServiceData.OperatingHours);
            Assert.Equal("orcamento", job.Order.CostEstimateNote);
            Assert.Null(job.Order.CourtesyMobilityNote);
            // CostLimit is written as 150.75m and read back unchanged, and a note that was never
            // set comes back null.
            Assert.Equal(150.75m, job.Order.CostLimit);
            var concern = Assert.Single(job.CustomerConcern);
            Assert.Equal("mecanico", concern.DefectKey.DefectTypeDescription);
            Assert.Equal("faz barulho", concern.CustomerStatement.Note);
            Assert.Equal(2m, Assert.Single(concern.Part).Quantity);
            Assert.Equal("W1", Assert.Single(concern.WorkItem).Number);
            var pacote = Assert.Single(concern.ServicePackage);
            // The package was written with NetCentralPrice 10.5 and is read back as NetLocalPrice.
            Assert.Equal(10.5m, pacote.NetLocalPrice);
            Assert.Equal("P2", Assert.Single(pacote.Part).Number);
            var medida = Assert.Single(job.ServiceMeasure);
            Assert.Equal("P3", Assert.Single(medida.ServiceMeasurePackage.Part).Number);
            // Items holds the vehicle at index 0 and the registration at index 1.
            Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), ((TypeVehicle)job.Items[0]).FirstRegistrationDate);
            Assert.Equal("ABC1234", ((TypeRegistration)job.Items[1]).Number);
            // An order with no rows gives null rather than an empty job.
            Assert.Null(JobDAO.GetJob("OUTRA", null));

            // um codigo de defeito sem linha em xeDefectKey vai sem descricao
            Dms.Executa("delete from xeDefectKey");
            // Clearing Number first proves that GetJobToAsm sets it itself, rather than keeping
            // the value GetJob left.
            JobDAO.Number = null;
            Assert.NotNull(JobDAO.GetJobToAsm("OS1"));
            Assert.Equal("J9", JobDAO.Number);
            var toAsm = Assert.Single(CustomerConcernDAO.GetCustomerConcernsToAsm("OS1"));
            Assert.Equal("e1", toAsm.ExternalId);
            Assert.Equal("DK1", toAsm.DefectKey.Code);
            Assert.Null(toAsm.DefectKey.DefectTypeDescription);

            JobDAO.Number = null;
            Assert.NotNull(JobDAO.GetJobFinish("OS1"));
            Assert.Equal("J9", JobDAO.Number);
            var finish = Assert.Single(CustomerConcernDAO.GetCustomerConcernsFinish("OS1"));
            Assert.Null(finish.DefectKey.DefectTypeDescription);
            Assert.Equal("P1", Assert.Single(finish.Part).Number);
            Assert.Equal("PK1", Assert.Single(finish.ServicePackage).Number);
            Assert.Equal("orcamento", OrderDAO.GetOrderFinish("OS1").CostEstimateNote);
        }

        [Fact]
        public void GetPricesGravaOsItensELeOsPrecosQueODmsEscreveu()
        {
            DbTransaction tr = BancoDados.Conexao.BeginTransaction();
            // All three item inserts share one transaction. After the commit, Dms fills in the
            // prices and notification ids, as the DMS would.
            PartDAO.InsertPartsGetPrices(new[] { new GetPricesRequestTypePart { InternalId = "p1", Number = "A1", Quantity = 2, QuantitySpecified = true } }, "OS2", BancoDados.Conexao, tr);
            WorkItemDAO.InsertItemsGetPrices(new[] { new GetPricesRequestTypeWorkItem { Number = "W1" } }, "OS2", BancoDados.Conexao, tr);
            PackageDAO.InsertPackagesGetPrices(new[] { new GetPricesRequestTypeServicePackage { Number = "PK1" } }, "OS2", BancoDados.Conexao, tr);
            tr.Commit();
            Dms.Executa("update xePart set NetLocalPrice = 10.5, GrossLocalPrice = 0, Currency = 'BRL';" +
                "update xeWorkItem set NotificationId = 15; update xePackage set NotificationId = 12");

            var parte = Assert.Single(PartDAO.GetPricesParts("OS2", null));
            Assert.Equal("p1", parte.InternalId);
            Assert.Equal(10.5m, parte.NetLocalPrice);
            // A gross price stored as 0 comes back with GrossLocalPriceSpecified false.
            Assert.False(parte.GrossLocalPriceSpecified);
            // NotificationId 15 comes back as the four-digit text "0015", and 12 as "0012".
            Assert.Equal("0015", Assert.Single(WorkItemDAO.GetPricesWorkItems("OS2")).Notification.ID);
            Assert.Equal("0012", ((GetPricesResponseTypeServicePackage)Assert.Single(PackageDAO.GetPricesPackages("OS2"))).Notification.ID);
            // An order with no parts gives null, not an empty list.
            Assert.Null(PartDAO.GetPricesParts("OUTRA", null));
        }

        [Fact]
        public void TarefasNovasAparecemNasListasPelaSituacao()
        {
            // With no tasks at all, the last-change time falls back to 1 January 1970.
            Assert.Equal(new DateTime(1970, 1, 1), TarefaDAO.UltimaAlteracao("1", null, null));
            TarefaDAO.Nova(Operacao.GET_PRICES, "D", "r1", "OS3", "1", null);
            TarefaDAO.Nova(Operacao.GET_DMSSETTINGS, "D", "r2", null, "1", null);
            Dms.Tarefa(1, "I", "OS3", "d1");
            Dms.Tarefa(5, "I", "OS3", "d2");
            Dms.Tarefa(4, "S", "OS3", "d3");

            Assert.Equal(new[] { "d1", "d2" }, TarefaDAO.ListaPendentes(BancoDados.Conexao, 1, null, false).Select(t => t.DataId));
            Assert.Equal(new[] { "d1" }, TarefaDAO.ListaPendentes(BancoDados.Conexao, 1, null, true).Select(t => t.DataId));
            Assert.Empty(TarefaDAO.ListaPendentes(BancoDados.Conexao, 2, null, false));
            var monitor = TarefaDAO.ListaMonitor("1", null, false);
            Assert.Equal("DDII", new String(monitor.Select(t => (char)t.Situacao).ToArray()));
            Assert.Null(monitor.Single(t => t.Operacao == Operacao.GET_DMSSETTINGS).OrderId);
            var historico = TarefaDAO.ListaHistorico("1", null, false);
            // The history holds all five tasks, and its first entry is expected to be the
            // TRANSFER_JOBTOASM one.
            Assert.Equal(5, historico.Count);
            Assert.Null(historico.Single(t => t.Operacao == Operacao.GET_DMSSETTINGS).OrderId);
            Assert.Equal(Operacao.TRANSFER_JOBTOASM, historico[0].Operacao);
            Assert.True(TarefaDAO.UltimaAlteracao("1", null, null) > new DateTime(2000, 1, 1));
        }

        [Fact]
        public void AtualizaPorIdOuPorDataIdEAguardaTarefaSoVeATarefaDevolvida()
        {
            // The log goes to a memory stream that nothing reads.
            var log = new System.IO.StreamWriter(new System.IO.MemoryStream());
            TarefaDAO.Nova(Operacao.GET_DMSSETTINGS, "D", "r5", null, "1", null);
            int id = -1;
            String texto = null;
            // While the task is still in D, AguardaTarefa returns -1.
            Assert.Equal(-1, TarefaDAO.AguardaTarefa("r5", "1", null, ref id, ref texto, log));

            // o DMS devolve a tarefa
            Dms.Executa("update xeTarefas set situacao = 'I', messageid = 7, messagetext = 'feito ' where dataid = 'r5'");
            // Once the DMS sets the task to I, AguardaTarefa returns the task id and fills in the
            // message id 7 and the text, trimmed from 'feito ' to "feito".
            int tarefaId = TarefaDAO.AguardaTarefa("r5", "1", null, ref id, ref texto, log);
            Assert.Equal(Convert.ToInt32(Dms.Valor("select tarefaid from xeTarefas where dataid = 'r5'")), tarefaId);
            Assert.Equal(7, id);
            Assert.Equal("feito", texto);

            // When the id is -1, the task is found by dataid; the next call finds it by id with a
            // null dataid and stores the hint in messagetextdms.
            TarefaDAO.Atualiza(-1, "r5", "S", "0", 1, "ok", 7, null, "1", null, log);
            Assert.Equal("S", Dms.Valor("select situacao from xeTarefas where dataid = 'r5'"));
            TarefaDAO.Atualiza(tarefaId, null, "E", null, 2, null, -1, "dica", "1", null, log);
            Assert.Equal("E", Dms.Valor("select situacao from xeTarefas where dataid = 'r5'"));
            Assert.Equal("dica", Dms.Valor("select messagetextdms from xeTarefas where dataid = 'r5'"));

            // uma resposta de erro da ThreadBanco nao encerra a espera: a proxima tentativa responde
            var filaPersistente = new Queue<RespostaFila>(new[] { new RespostaFila { Dados = new Exception("caiu") },
                new RespostaFila { Status = true, Dados = tarefaId + ":7:feito" } });
            String situacao = null;
            // The request queue is empty and never read; the replies are preloaded. Aguarda skips
            // the exception reply and reads "id:messageId:text" from the next one, returning the
            // id and setting situacao to I.
            Assert.Equal(tarefaId, TarefaDAO.Aguarda("r5", ref situacao, ref id, ref texto, log, new Queue<RequisicaoFila>(), filaPersistente));
            Assert.Equal("I", situacao);
        }

        [Fact]
        public void CodigosDeFaturamentoEVersaoDoDms()
        {
            // With ger_dbversao empty, GetVersao gives "v07.20.01".
            Assert.Equal("v07.20.01", VersaoDao.GetVersao());
            Dms.Executa("insert into ger_dbversao values ('v08.00.00 ');" +
                "insert into xeInvoiceCode values ('B2', 'garantia'); insert into xeInvoiceCode values ('A1', 'cliente ')");
            // Trailing spaces are trimmed from the version, and from the invoice code descriptions
            // below.
            Assert.Equal("v08.00.00", VersaoDao.GetVersao());
            var codigos = TipoOsDAO.GetInvoiceCodes();
            // The codes come back sorted by id, even though B2 was inserted first.
            Assert.Equal(new[] { "A1", "B2" }, codigos.Select(c => c.InvoiceCodeID));
            Assert.Equal("cliente", codigos[0].Description);
        }
    }
}
