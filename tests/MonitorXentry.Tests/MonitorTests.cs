/*
 * Drives ThreadBanco through its queues and ClienteWs through a full task. Each test gets a new
 * Ambiente with empty tables. The Executa helper runs one whole cycle: the DMS writes an order and
 * a task in I, ListaPendentes returns that task, ClienteWs.Run sends it to the service and writes
 * the result back, and CarregaHistorico reads the one task for checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using xentry2;
using xentry2.modelo;
using xentry2.utils;
using Xunit;

namespace MonitorXentry.Tests
{
    public class MonitorTests : IDisposable
    {
        private readonly Ambiente amb = new Ambiente();

        public void Dispose()
        {
            amb.Dispose();
        }

        [Fact]
        public void RespostaVaiParaAFilaDaOrigem()
        {
            Dms.Executa("insert into ger_dbversao values ('v08')");
            // For each origin, the reply arrives on that origin's queue and Pede takes it off, so
            // all three queues end up empty.
            foreach (Char origem in "fmp")
            {
                Assert.Equal("v08", amb.Pede(origem, "GetVersao").Dados);
                Assert.Empty(amb.FilaPrincipal.Concat(amb.FilaMonitor).Concat(amb.FilaPersistente));
            }
            // CarregaHistorico responde com sucesso
            Dms.Tarefa(1, "S", "OS1", "d1");
            // CarregaHistorico returns the tasks as a List<Tarefa> in Dados.
            RespostaFila historico = amb.Pede('f', "CarregaHistorico");
            Assert.True(historico.Status);
            Assert.Single((List<Tarefa>)historico.Dados);
        }

        [Fact]
        public void ComandoQueFalhaDevolveAExcecaoEDesfazAGravacao()
        {
            Resposta.JobId = "J1";
            // A job with only an order. The command fails, the reply carries Status false with the
            // exception in Dados, and both tables stay empty.
            var job = new TransferJobToDmsRequestTypeJob { Order = new TransferJobToDmsRequestTypeJobOrder { OrderId = "OS7" } };
            RespostaFila resposta = amb.Pede('p', "TransferJobToDms", new TransferJobToDmsRequestType { Job = job }, "r7");
            Assert.False(resposta.Status);
            Assert.IsType<NullReferenceException>(resposta.Dados);
            Assert.Equal(0L, Convert.ToInt64(Dms.Valor("select count(*) from xeJob")));
            Assert.Equal(0L, Convert.ToInt64(Dms.Valor("select count(*) from xeOrder")));
        }

        [Fact]
        public void AtualizaTarefaGravaCadaSituacaoComASuaLetra()
        {
            // Runs once per Situacao value, each time on a fresh task, and checks that the stored
            // letter equals the value cast to char.
            foreach (Situacao situacao in Enum.GetValues(typeof(Situacao)))
            {
                Dms.Executa("delete from xeTarefas");
                Dms.Tarefa(1, "I", "OS1", "d1");
                int id = Convert.ToInt32(Dms.Valor("select tarefaid from xeTarefas"));
                var tarefa = new Tarefa { Id = id, Situacao = situacao, MessageText = "texto" };
                Assert.True(amb.Pede('m', "AtualizaTarefa", tarefa, "0").Status);
                Assert.Equal(((char)situacao).ToString(), Dms.Valor("select situacao from xeTarefas"));
            }
        }

        /// <summary>
        /// The optional SQL runs after the order is written, so a test can remove or change part of
        /// it before the task is queued.
        /// </summary>
        private Tarefa Executa(Operacao operacao, Boolean homologacao = false, String sqlDms = null)
        {
            Dms.Servico();
            Dms.Os("OS8");
            if (sqlDms != null) Dms.Executa(sqlDms);
            Dms.Tarefa((int)operacao, "I", "OS8", "d8");
            var pendentes = (List<Tarefa>)amb.Pede('m', "ListaPendentes").Dados;
            // The form only carries the parameters, the homologacao flag and the DMS version that
            // ClienteWs reads.
            var form = new MainForm { Parametros = Dms.Parametros(), VersaoDms = "v07" };
            form.Parametros.Homologacao = homologacao;
            new ClienteWs(form, Assert.Single(pendentes), amb.Log, amb.FilaBanco, amb.FilaMonitor).Run();
            // ClienteWs takes every reply it asks for from FilaMonitor, leaving nothing for the
            // next request.
            Assert.Empty(amb.FilaMonitor);
            return ((List<Tarefa>)amb.Pede('f', "CarregaHistorico").Dados).Single();
        }

        [Fact]
        public void ClienteWsEnviaOInitJobEGuardaOJob()
        {
            Assert.Equal(Situacao.PROCESSADO_SUCESSO, Executa(Operacao.INIT_JOB).Situacao);
            // A successful InitJob replaces job 'X' with the number the service returned.
            Assert.StartsWith("J", (String)Dms.Valor("select Number from xeJob where OrderId = 'OS8'"));
        }

        [Fact]
        public void ClienteWsNaoTrocaOJobDaOsQuandoOInitJobFalha()
        {
            // sem a linha de xeOrder o InitJob vai sem OS, e o servico responde com uma falha
            Assert.Equal(Situacao.PROCESSADO_ERRO, Executa(Operacao.INIT_JOB, false, "delete from xeOrder").Situacao);
            // The order stays on job 'X' because the failure leaves xeJob untouched.
            Assert.Equal("InitJob sem OS", Dms.Valor("select messagetext from xeTarefas"));
            Assert.Equal("X", Dms.Valor("select Number from xeJob where OrderId = 'OS8'"));
        }

        [Fact]
        public void ClienteWsRecusaFinishOrderEmHomologacao()
        {
            // In homologacao, FinishOrder is refused and the task is written with an error.
            Assert.Equal(Situacao.PROCESSADO_ERRO, Executa(Operacao.FINISH_ORDER, true).Situacao);
            Assert.Contains("nao pode ser executada em homologacao", (String)Dms.Valor("select messagetext from xeTarefas"));
        }

        [Fact]
        public void ClienteWsGravaAFalhaDoServicoComTextoCurtoEDica()
        {
            // o job 'X' da OS nunca foi iniciado no servico
            Assert.Equal(Situacao.PROCESSADO_ERRO, Executa(Operacao.TRANSFER_JOBTOASM).Situacao);
            // Only the short fault text goes to messagetext, with message id 1; the hint starting
            // with "Correção:" goes to messagetextdms.
            Assert.Equal("O estado do processo no sistema de ordem de serviço não é válido. O trabalho [X] já está bloqueado pelo ASM",
                Dms.Valor("select messagetext from xeTarefas"));
            Assert.StartsWith("Correção:", (String)Dms.Valor("select messagetextdms from xeTarefas"));
            Assert.Equal(1, Convert.ToInt32(Dms.Valor("select messageid from xeTarefas")));
        }
    }
}
