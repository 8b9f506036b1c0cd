/*
 * Runs each message end to end. The request XML is built through the ThreadBanco reading order
 * OS5, wrapped by GeraSoap, sent by Comunicacao.Transmite to the service started by Dms.Servico,
 * and parsed by Resposta.Processa. The tests then read the results from Resposta's static members.
 * Each test gets a new Ambiente, and the constructor adds OS5 after it.
 */
using System;
using System.IO;
using xentry2.dao;
using xentry2.modelo;
using xentry2.operacoes;
using xentry2.utils;
using Xunit;

namespace MonitorXentry.Tests
{
    /// <summary>
    /// GeraMensagem -> GeraSoap -> Comunicacao.Transmite -> Resposta.Processa contra o stand-in do
    /// servico remoto, com a ThreadBanco lendo a OS do MariaDB.
    /// </summary>
    public class MensagensTests : IDisposable
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so Limpa empties the tables
        /// before Dms.Os adds OS5.
        /// </summary>
        private readonly Ambiente amb = new Ambiente();

        public MensagensTests()
        {
            Dms.Servico();
            Dms.Os("OS5");
        }

        public void Dispose()
        {
            amb.Dispose();
        }

        /// <summary>
        /// Returns the raw reply text; Resposta.Processa has already stored the parsed fault, codes
        /// and job id in Resposta's statics.
        /// </summary>
        private String Envia(String operacao, String mensagem, String processo)
        {
            String soap = SyncDataRequest.GeraSoap(mensagem, "usuario", "senha", operacao, "Xentry", amb.Log);
            String resposta = Comunicacao.Transmite(Dms.Url, operacao, soap, amb.Log, "12345", processo, "P", "v1", 10000);
            Resposta.Processa(resposta, amb.Log);
            return resposta;
        }

        /// <summary>
        /// Only OrderId is set; the message builders read the rest of the order from the database.
        /// </summary>
        private static readonly Tarefa Tarefa = new Tarefa { OrderId = "OS5" };

        [Fact]
        public void InitJobLevaAOsEDevolveUmJobNovo()
        {
            String mensagem = InitJob.GeraMensagem(Tarefa, "usuario", "dms", "v07", amb.FilaBanco, amb.FilaMonitor, amb.Log);
            Assert.Contains("<DmsVersion>v07</DmsVersion>", mensagem);
            Assert.Contains("<OrderId>OS5</OrderId>", mensagem);
            Envia("InitJob", mensagem, "INIT_JOB");
            Assert.Null(Resposta.ServiceFault);
            Assert.Equal("0", Resposta.ResponseCode);
            Assert.StartsWith("J", Resposta.JobId);
            // registra.log builds up across tests, because Pasta is only cleared when the service
            // first starts in the process.
            Assert.Contains("\"processo\" : \"INIT_JOB\"", File.ReadAllText(Path.Combine(Dms.Pasta, "registra.log")));
        }

        [Fact]
        public void TransferJobToAsmEFinishOrderLevamOJobEFalhamForaDeOrdem()
        {
            Envia("InitJob", InitJob.GeraMensagem(Tarefa, "usuario", "dms", "v07", amb.FilaBanco, amb.FilaMonitor, amb.Log), "INIT_JOB");
            String jobId = Resposta.JobId;
            // Stores the job id the service returned against OS5, so the later messages carry it
            // in JobId.
            Assert.True(amb.Pede('m', "AtualizaId", jobId, "OS5").Status);

            String finish = FinishOrder.GeraMensagem(Tarefa, "usuario", "dms", "v07", amb.FilaBanco, amb.FilaMonitor, amb.Log);
            Assert.Contains("<JobId>" + jobId + "</JobId>", finish);
            // Sending FinishOrder before TransferJobToAsm gives a fault with MessageId 1 and a
            // text that names the job in brackets.
            Envia("FinishOrder", finish, "FINISH_ORDER");
            Assert.NotNull(Resposta.ServiceFault);
            Assert.Equal(1, Resposta.MessageId);
            Assert.StartsWith("O estado do processo no sistema de ordem de serviço não é válido", Resposta.MessageText);
            Assert.Contains("[" + jobId + "]", Resposta.MessageText);

            String transfer = TransferJobToAsm.GeraMensagem(Tarefa, "usuario", "dms", "v07", amb.FilaBanco, amb.FilaMonitor, amb.Log);
            Assert.Contains("<JobId>" + jobId + "</JobId>", transfer);
            Envia("TransferJobToAsm", transfer, "TRANSFER_JOBTOASM");
            Assert.Null(Resposta.ServiceFault);
            Envia("FinishOrder", finish, "FINISH_ORDER");
            Assert.Null(Resposta.ServiceFault);
            // Once the order has been finished, sending FinishOrder again fails.
            Envia("FinishOrder", finish, "FINISH_ORDER");
            Assert.StartsWith("Falha na execução da operação", Resposta.MessageText);
        }

        [Fact]
        public void GeraMensagemLancaOErroDoBanco()
        {
            // With no xeJob row, the NullReferenceException raised while the message is built
            // reaches the caller.
            Dms.Executa("delete from xeJob");
            Assert.Throws<NullReferenceException>(() =>
                TransferJobToAsm.GeraMensagem(Tarefa, "usuario", "dms", "v07", amb.FilaBanco, amb.FilaMonitor, amb.Log));
        }

        [Fact]
        public void TransmiteDecodificaOsEscapesParaOsTresBytes()
        {
            // A hand-written message whose OrderId holds a $(...) escape; the reply text ends with
            // the order id, which shows Transmite sent the escape as the single character asserted
            // below.
            Envia("InitJob", "<InitJobRequest><Job><Order><OrderId>A$(E2809C)B</OrderId></Order></Job></InitJobRequest>", "INIT_JOB");
            Assert.EndsWith("A\u201cB", Resposta.MessageText);
        }
    }
}
