using System;
using System.Collections.Generic;
using System.IO;
using xentry2.dao;
using xentry2.modelo;
using xentry2.utils;

namespace xentry2.operacoes
{
    public class FinishOrder
    {
        /// <summary>
        /// Monta a requisicao FinishOrder da OS da tarefa (lida pela ThreadBanco) e a devolve em XML.
        /// </summary>
        public static String GeraMensagem(Tarefa tarefa, String usuario, String usuarioDms, String versaoDms, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaMonitor, StreamWriter log)
        {
            FinishOrderRequestType requisicao = new FinishOrderRequestType();
            requisicao.User = usuario;
            requisicao.DmsUser = usuarioDms;
            requisicao.DmsVersion = versaoDms;
            SyncDataRequest.PreencheNoBanco("FinishOrder", requisicao, tarefa, filaBanco, filaMonitor);
            // o numero do job lido pelo JobDAO na ThreadBanco
            requisicao.JobId = JobDAO.Number;
            return SyncDataRequest.Serializa(requisicao);
        }
    }
}
