using System;
using System.Collections.Generic;
using System.IO;
using xentry2.modelo;
using xentry2.utils;

namespace xentry2.operacoes
{
    public class InitJob
    {
        /// <summary>
        /// Monta a requisicao InitJob da OS da tarefa (lida pela ThreadBanco) e a devolve em XML.
        /// </summary>
        public static String GeraMensagem(Tarefa tarefa, String usuario, String usuarioDms, String versaoDms, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaMonitor, StreamWriter log)
        {
            InitJobRequestType requisicao = new InitJobRequestType();
            requisicao.User = usuario;
            requisicao.DmsUser = usuarioDms;
            requisicao.DmsVersion = versaoDms;
            SyncDataRequest.PreencheNoBanco("InitJob", requisicao, tarefa, filaBanco, filaMonitor);
            return SyncDataRequest.Serializa(requisicao);
        }
    }
}
