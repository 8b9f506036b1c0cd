/*
 * Reads and writes rows of the xeTarefas task table for one branch and, optionally, one company,
 * on either Informix or Oracle depending on BancoDados.Tipo. The query methods build SQL text with
 * String.Format, pass it through BancoDados.ConverteSql and run it on a command from
 * BancoDados.Fabrica. ListaPendentes uses the caller's connection, Aguarda uses none, and the rest
 * use BancoDados.Conexao. Nova inserts a task and Atualiza records its outcome. Aguarda waits for
 * the DMS answer through two queues, and AguardaTarefa looks the answer up directly. The list
 * methods and UltimaAlteracao feed task listings. Text values are quoted with Escapa, and branch
 * codes are made numeric with NumeroFilial before they go into the SQL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Data.Common;
using System.Globalization;
using xentry2.modelo;
using xentry2.utils;
using System.Linq;
using System.Text;

namespace xentry2.dao
{
    // ReSharper disable once InconsistentNaming
    public class TarefaDAO
    {
        /// <summary>
        /// Duplica as aspas simples para uso do valor em um literal SQL
        /// </summary>
        private static String Escapa(String valor)
        {
            // Doubling each single quote keeps the value inside its literal, so O'Neil becomes
            // O''Neil. A null passes through unchanged, and String.Format then writes it as an
            // empty string, so a quoted null ends up as ''.
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Converte o código da filial para número
        /// </summary>
        private static int NumeroFilial(String filial)
        {
            // Optional surrounding whitespace and a leading sign are accepted, so " 12 " gives 12.
            // Non-numeric text throws FormatException, null throws ArgumentNullException and
            // values beyond Int32 throw OverflowException. Any of these stops the calling method
            // before its query runs.
            return Int32.Parse(filial, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Obtém as tarefas pendentes para a empresa passada
        /// </summary>
        /// <param name="conexao">Conexão com o banco de dados</param>
        /// <param name="filial">Filial corrente</param>
        /// <param name="empresa">Empresa</param>
        /// <param name="homologacao">True, se a versão for homologação</param>
        /// <returns></returns>
        public static List<Tarefa> ListaPendentes(DbConnection conexao, int filial, String empresa, bool homologacao)
        {
            // Lists tasks in situation 'I' for one branch, optionally skipping FINISH_ORDER and
            // narrowing to one company; an empty company means all companies.
            List<Tarefa> tarefas = new List<Tarefa>();
            // Holds the extra filter text appended after the base where clause. It stays empty
            // when neither homologation nor a company applies.
            String sqlHomologacao = "";
            DbCommand comando;
            DbDataReader reader;
            Tarefa tarefa;

            if (homologacao)
            {
                // Homologation mode excludes FINISH_ORDER tasks by comparing against the enum's
                // integer value.
                sqlHomologacao = " and operacao != " + (int)Operacao.FINISH_ORDER + " ";
            }

            if (!String.IsNullOrEmpty(empresa))
            {
                // A second condition is appended to the first, so both filters can apply together.
                sqlHomologacao += " and empresa = '" + Escapa(empresa) + "'";
            }

            // The command is bound to the caller's connection, which must already be open for
            // ExecuteReader to work. This method never closes it.
            comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            // NoLog is a static flag that is raised only while ConverteSql runs and is lowered
            // right after. The two assignments must stay paired around the conversion.
            BancoDados.NoLog = true;
            // With filial 3 and homologation on, the condition reads where filial=3 and
            // situacao='I' and operacao != followed by the FINISH_ORDER value.
            comando.CommandText = BancoDados.ConverteSql(String.Format(@"select   tarefaid,   operacao,   orderid,   dataid from xeTarefas where filial={0} and situacao='{1}'" + sqlHomologacao, filial, 'I'));
            BancoDados.NoLog = false;

            reader = comando.ExecuteReader();
            while (reader.Read())
            {
                tarefa = new Tarefa();
                // Columns are read by position, so the select list order must stay tarefaid,
                // operacao, orderid, dataid; a null orderid leaves OrderId null, a null dataid makes
                // GetString throw.
                tarefa.Id = reader.GetInt32(0);
                tarefa.Operacao = (Operacao)reader.GetInt32(1);
                if (!reader.IsDBNull(2)) tarefa.OrderId = reader.GetString(2);
                tarefa.DataId = reader.GetString(3);

                tarefas.Add(tarefa);
            }

            reader.Close();
            reader.Dispose();
            comando.Dispose();

            // An empty list, not null, is returned when no row matches.
            return tarefas;
        }

        /// <summary>
        /// Obtém a lista das 100 tarefas mais recentes independente da situação
        /// </summary>
        /// <param name="homologacao"></param>
        /// <returns></returns>
        public static List<Tarefa> ListaHistorico(String filial, String empresa, bool homologacao)
        {
            // This method uses the shared BancoDados.Conexao instead of a connection passed in by
            // the caller.
            DbConnection conexao = BancoDados.Conexao;
            List<Tarefa> tarefas = new List<Tarefa>();
            String sqlHomologacao = "";
            DbCommand comando;
            DbDataReader reader;
            Tarefa tarefa;

            if (homologacao)
            {
                sqlHomologacao = " and operacao != " + (int)Operacao.FINISH_ORDER + " ";
            }

            if (!String.IsNullOrEmpty(empresa))
            {
                sqlHomologacao += " and empresa = '" + Escapa(empresa) + "'";
            }

            comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            BancoDados.NoLog = true;
            // Informix limits the rows with first 100 directly. Oracle assigns rownum before ORDER
            // BY, so the sort runs in an inner query and rownum <= 100 cuts the sorted result.
            // Both branches give the 100 highest tarefaid values, newest first.
            if (BancoDados.Tipo == 'I') // Informix
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(@"select first 100   tarefaid,   datacriacao,   situacao,   operacao,   orderid,   dataalteracao from xeTarefas where filial={0} " + sqlHomologacao + "order by tarefaid desc", NumeroFilial(filial)));
            }
            else // Oracle
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(@"select * from (select   tarefaid,   datacriacao,   situacao,   operacao,   orderid,   dataalteracao from xeTarefas where filial={0} " + sqlHomologacao + "order by tarefaid desc ) where rownum <= 100 ", NumeroFilial(filial)));
            }
            
            BancoDados.NoLog = false;

            reader = comando.ExecuteReader();
            while (reader.Read())
            {
                tarefa = new Tarefa();
                tarefa.Id = reader.GetInt32(0);
                tarefa.DataCriacao = reader.GetDateTime(1);
                // The situation comes from the first character of the column text, so 'D' becomes
                // (Situacao)'D'. An empty string would throw IndexOutOfRangeException.
                tarefa.Situacao = (Situacao)reader.GetString(2)[0];
                tarefa.Operacao = (Operacao)reader.GetInt32(3);
                if (!reader.IsDBNull(4)) tarefa.OrderId = reader.GetString(4);
                // Unlike orderid, both date columns are read without a null check, so a null date
                // throws.
                tarefa.DataAlteracao = reader.GetDateTime(5);

                tarefas.Add(tarefa);
            }

            reader.Close();
            reader.Dispose();
            comando.Dispose();

            return tarefas;
        }

        /// <summary>
        /// Obtém a lista das tarefas pendentes e em execução pelo DMS
        /// </summary>
        /// <param name="homologacao"></param>
        /// <returns></returns>
        public static List<Tarefa> ListaMonitor(String filial, String empresa, bool homologacao)
        {
            List<Tarefa> tarefas = new List<Tarefa>();
            String sqlHomologacao = "";
            DbConnection conexao;
            DbCommand comando;
            DbDataReader reader;
            Tarefa tarefa;

            if (homologacao)
            {
                sqlHomologacao = " and operacao != " + (int)Operacao.FINISH_ORDER + " ";
            }

            if (!String.IsNullOrEmpty(empresa))
            {
                sqlHomologacao += " and empresa = '" + Escapa(empresa) + "'";
            }

            conexao = BancoDados.Conexao;

            comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            BancoDados.NoLog = true;
            // The branch number is placeholder {3}, after the three situation codes I, D and P.
            // Rows are sorted by ascending tarefaid, oldest first, with no row limit.
            comando.CommandText = BancoDados.ConverteSql(String.Format(
                "select   tarefaid,   datacriacao,   situacao,   operacao,   orderid,   dataalteracao from xeTarefas where filial={3} and situacao in ('{0}', '{1}', '{2}') " + sqlHomologacao + "order by tarefaid",
                'I',
                'D',
                'P',
                NumeroFilial(filial)));

            BancoDados.NoLog = false;

            reader = comando.ExecuteReader();
            while (reader.Read())
            {
                tarefa = new Tarefa();
                tarefa.Id = reader.GetInt32(0);
                tarefa.DataCriacao = reader.GetDateTime(1);
                tarefa.Situacao = (Situacao)reader.GetString(2)[0];
                tarefa.Operacao = (Operacao)reader.GetInt32(3);
                if (!reader.IsDBNull(4)) tarefa.OrderId = reader.GetString(4);
                tarefa.DataAlteracao = reader.GetDateTime(5);

                tarefas.Add(tarefa);
            }

            reader.Close();
            reader.Dispose();
            comando.Dispose();

            return tarefas;
        }

        /// <summary>
        /// Atualiza a situação e as mensagens da tarefa passada
        /// </summary>
        public static void Atualiza(int idTarefa, String dataId, String situacao, String responseCode, int messageId, String messageText, int messageIdDms, String messageTextDms, String filial, String empresa, StreamWriter log)
        {
            // Updates one task by its id, or every task for the branch and dataid, and logs the
            // SQL and the affected row count.
            DbConnection conexao = BancoDados.Conexao;
            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            // SQL base para atualizar tarefa
            if (BancoDados.Tipo == 'I') // Informix
            {
                // The situation and both message ids are written into the text. The processing
                // date, both message texts and the response code go in as parameters: Informix
                // uses positional ? marks and Oracle uses named @ marks.
                comando.CommandText = BancoDados.ConverteSql(String.Format(
                    @"update xeTarefas set   situacao = '{0}',   DataProcessamento = ?,   MessageId = {1},   MessageText = ?,   MessageIdDms = {2},   MessageTextDms = ?,   ResponseCode = ?,   DataAlteracao = current ",
                    Escapa(situacao),
                    messageId,
                    messageIdDms));
            }
            else // Oracle
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(
                   @"update xeTarefas set   situacao = '{0}',   DataProcessamento = @data_processamento,   MessageId = {1},   MessageText = @MessageText,   MessageIdDms = {2},   MessageTextDms = @MessageTextDms,   ResponseCode = @ResponseCode,   DataAlteracao = current ",
                   Escapa(situacao),
                   messageId,
                   messageIdDms));
            }

            // An idTarefa of -1 selects rows by branch and dataid instead, which can update more
            // than one row. For example, filial "3" and dataId "a'b" give where filial = 3 and
            // dataid = 'a''b'.
            if (idTarefa != -1)
            {
                comando.CommandText += String.Format("where tarefaid = {0}", idTarefa);
            }
            else
            {
                comando.CommandText += String.Format("where filial = {0} and dataid = '{1}'", NumeroFilial(filial), Escapa(dataId));
            }

            // The SQL is logged before the company filter is appended, so the logged text does not
            // include that clause.
            log.WriteLine("TarefaDao.Atualiza() - SQL: " + comando.CommandText);

            if (!String.IsNullOrEmpty(empresa))
            {
                comando.CommandText = comando.CommandText + " and empresa = '" + Escapa(empresa) + "'";
            }

            // Prepare is called before any parameter is attached to the command.
            comando.Prepare();

            DbParameter param;

            // Adiciona parametros
            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = System.Data.ParameterDirection.Input;
            param.ParameterName = BancoDados.ConverteSql("@data_processamento");
            param.DbType = System.Data.DbType.DateTime;
            // The processing time comes from this machine's local clock, while DataAlteracao uses
            // the database's current.
            param.Value = DateTime.Now;
            comando.Parameters.Add(param);

            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = System.Data.ParameterDirection.Input;
            param.ParameterName = BancoDados.ConverteSql("@MessageText");
            param.DbType = System.Data.DbType.String;
            // A null text is sent as DBNull, so the column becomes NULL instead of an empty
            // string.
            if (messageText != null)
            {
                param.Value = messageText;
            }
            else
            {
                param.Value = DBNull.Value;
            }
            comando.Parameters.Add(param);

            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = System.Data.ParameterDirection.Input;
            param.ParameterName = BancoDados.ConverteSql("@MessageTextDms");
            param.DbType = System.Data.DbType.String;
            if (messageTextDms != null)
            {
                param.Value = messageTextDms;
            }
            else
            {
                param.Value = DBNull.Value;
            }
            comando.Parameters.Add(param);

            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = System.Data.ParameterDirection.Input;
            param.ParameterName = BancoDados.ConverteSql("@ResponseCode");
            param.DbType = System.Data.DbType.String;
            if (responseCode != null)
            {
                param.Value = responseCode;
            }
            else
            {
                param.Value = DBNull.Value;
            }
            comando.Parameters.Add(param);

            // Executa o comando
            int n = comando.ExecuteNonQuery();
            if (log != null)
            {
                // The writer is locked here in the same way that Aguarda locks it around each of
                // its writes.
                lock (log)
                {
                    log.WriteLine("{0} linhas afetadas", n);
                }
            }
        }


        /// <summary>
        /// Cria uma nova tarefa
        /// </summary>
        /// <param name="operacao">operacao</param>
        /// <param name="situacao">situacao</param>
        /// <param name="dataId">Identificador único da tarefa</param>
        /// <param name="orderId">Número da OS</param>
        /// <param name="filial">Filial corrente</param>
        /// <param name="empresa">Empresa</param>
        public static void Nova(Operacao operacao, String situacao, String dataId, String orderId, String filial, String empresa)
        {
            DbConnection conexao = BancoDados.Conexao;
            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            // The Informix insert leaves tarefaid out, while the Oracle insert takes it from
            // seq_tarefa.nextval. A null orderId is written as the bare word null, not as a quoted
            // string.
            if (BancoDados.Tipo == 'I') // Informix
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(
                "insert into xeTarefas (datacriacao, operacao, situacao, orderid, dataid, dataalteracao, filial) values(current, {0}, '{1}', {2}, '{3}', current, {4})",
                (int)operacao,
                Escapa(situacao),
                orderId != null ? "'" + Escapa(orderId) + "'" : "null",
                Escapa(dataId),
                NumeroFilial(filial)
            ));
            }
            else // Oracle
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(
                    "insert into xeTarefas (tarefaid, datacriacao, operacao, situacao, orderid, dataid, dataalteracao, filial) values(seq_tarefa.nextval, current, {0}, '{1}', {2}, '{3}', current, {4})",
                    (int)operacao,
                    Escapa(situacao),
                    orderId != null ? "'" + Escapa(orderId) + "'" : "null",
                    Escapa(dataId),
                    NumeroFilial(filial)
                ));
            }

            // When a company is given, this statement replaces the one built above for either
            // database type and adds the empresa column.
            if (!String.IsNullOrEmpty(empresa))
            {
                comando.CommandText = BancoDados.ConverteSql(String.Format(
                    "insert into xeTarefas (tarefaid, datacriacao, operacao, situacao, orderid, dataid, dataalteracao, filial, empresa) values(seq_tarefa.nextval, current, {0}, '{1}', {2}, '{3}', current, {4}, '{5}')",
                    (int)operacao,
                    Escapa(situacao),
                    orderId != null ? "'" + Escapa(orderId) + "'" : "null",
                    Escapa(dataId),
                    NumeroFilial(filial),
                    Escapa(empresa)
                ));
            }

            // The generated tarefaid is not read back here.
            comando.ExecuteNonQuery();
        }


        /// <summary>
        /// Aguarda a DMS retornar a resposta da tarefa passada e retorna o id da tarefa respondida
        /// </summary>
        /// <param name="dataId"></param>
        /// <param name="situacao"></param>
        /// <param name="messageId"></param>
        /// <param name="messageText"></param>
        /// <param name="log"></param>
        /// <param name="filaBanco"></param>
        /// <param name="filaPersistente"></param>
        /// <returns></returns>
        public static int Aguarda(String dataId, ref String situacao, ref int messageId, ref String messageText, StreamWriter log, Queue<RequisicaoFila> filaBanco, Queue<RespostaFila> filaPersistente)
        {
            // "?" is returned when no answer arrives; "I" only once the DMS answers with a task id
            // other than -1.
            situacao = "?";
            // Stays -1 unless some reply carries a different task id within the 60 rounds.
            int idTarefa = -1;
            RespostaFila resposta;

            lock (log)
            {
                log.WriteLine(DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " Aguardando DMS TarefaDao {0}", dataId);
            }

            // Runs up to 60 rounds, and each round starts with a one-second pause, so giving up
            // takes at least about a minute.
            for (int i = 0; i < 60; i++)
            {
                // Aguarda a replicação
                Thread.Sleep(1000);

                // Envia comandos à thread que mantém a conexão
                lock (filaBanco) filaBanco.Enqueue(new RequisicaoFila { Origem = 'p', Comando = "AguardaDms", Extra = dataId });

                // Aguarda resposta
                resposta = null;
                // Polls in 10 ms steps, with no limit of its own, until a reply is queued. The
                // count is read without taking the lock.
                while (filaPersistente.Count == 0)
                {
                    Thread.Sleep(10);
                }

                lock (filaPersistente) resposta = filaPersistente.Dequeue();

                // A reply that carries an exception is recognized by its type name containing
                // Exception. It is logged and still uses up one of the 60 rounds.
                if (resposta.Dados.GetType().FullName.Contains("Exception"))
                {
                    Exception ex = (Exception)resposta.Dados;

                    if (log != null)
                    {
                        lock (log)
                        {
                            log.WriteLine(DateTime.Now.ToString() + " " + Thread.CurrentThread.Name);
                            log.WriteLine(ex.ToString());
                        }
                    }
                    // No answer this time: the next try asks again.
                    continue;
                }

                // The reply text is "idTarefa:messageId:text"; "0:12:a:b" gives task 0, id 12
                // and text "a:b", because colons inside the text are rejoined.
                String valor = (String)resposta.Dados;

                // A reply without any colon has a single field, so reading campos[1] throws
                // IndexOutOfRangeException.
                String[] campos = valor.Split(':');
                // TryParse leaves 0 when the text cannot be read, and 0 differs from -1, so a
                // malformed id also ends the wait.
                Int32.TryParse(campos[0], out idTarefa);
                Int32.TryParse(campos[1], out messageId);

                messageText = "";
                for (int j = 2; j < campos.Length; j++)
                {
                    if (j > 2)
                    {
                        messageText += ":";
                    }
                    messageText += campos[j];
                }

                // A task id of -1 means the DMS has not answered yet. messageId and messageText
                // keep what that reply carried while the loop asks again, so "-1:0:" leaves
                // messageId 0 and an empty text.
                if (idTarefa != -1)
                {
                    if (log != null)
                    {
                        lock (log)
                        {
                            log.WriteLine(DateTime.Now.ToString() + " " + Thread.CurrentThread.Name + " DMS respondeu {0}", idTarefa);
                        }
                    }
                    situacao = "I";
                    return idTarefa;
                }
            }

            // After 60 unanswered rounds this returns -1, and situacao is still "?".
            return idTarefa;
        }

        /// <summary>
        /// Makes a single lookup, without waiting, for a task in situation 'I' with the given
        /// branch and dataid, and returns its tarefaid, or -1 when none matches. When nothing
        /// matches, messageId and messageText keep the values the caller passed in. If several rows
        /// match, only the first one read is used. The situacao column is selected but never read.
        /// </summary>
        public static int AguardaTarefa(String dataId, String filial, String empresa, ref int messageId, ref String messageText, StreamWriter log)
        {
            int idTarefa = -1;
            DbConnection conexao = BancoDados.Conexao;

            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;
            comando.CommandText = BancoDados.ConverteSql(String.Format(
                "select  tarefaid,  situacao,  messageid,  messagetext from xeTarefas where filial={0} and dataId='{1}' and situacao='I'", NumeroFilial(filial), Escapa(dataId)));

            if (!String.IsNullOrEmpty(empresa))
            {
                comando.CommandText = comando.CommandText + " and empresa = '" + Escapa(empresa) + "'";
            }

            DbDataReader reader = comando.ExecuteReader();
            if (reader.Read())
            {
                idTarefa = reader.GetInt32(0);
                if (!reader.IsDBNull(2))
                {
                    if (BancoDados.Tipo == 'I') // Informix
                    {
                        // Informix returns messageid as text here, so the value is trimmed and
                        // parsed, and TryParse leaves 0 when the text cannot be read. Oracle reads
                        // it directly as an integer.
                        Int32.TryParse(reader.GetString(2).Trim(), out messageId);
                    }
                    else // Oracle
                    {
                        messageId = reader.GetInt32(2);
                    }
                }
                else
                {
                    // A null messageid is reported as -1.
                    messageId = -1;
                }
                messageText = BancoDados.GetString(reader, 3);
            }
            reader.Close();
            reader.Dispose();
            comando.Dispose();

            return idTarefa;
        }

        /// <summary>
        /// Obtém a data da última alteração efetuada (para atualizar monitor)
        /// </summary>
        /// <param name="filial"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public static DateTime UltimaAlteracao(String filial, String empresa, StreamWriter log)
        {
            DbConnection conexao = BancoDados.Conexao;
            // This default is returned when no task exists for the branch, because max over zero
            // rows yields null.
            DateTime dataAlteracao = new DateTime(1970, 1, 1);
            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;
            // nvl with null as its fallback leaves max(DataAlteracao) as it is, so an empty match
            // still arrives as DBNull.
            comando.CommandText = BancoDados.ConverteSql(String.Format(
                "select  nvl(max(DataAlteracao), null) from xeTarefas where filial={0}", NumeroFilial(filial)));

            if (!String.IsNullOrEmpty(empresa))
            {
                comando.CommandText = comando.CommandText + " and empresa = '" + Escapa(empresa) + "'";
            }

            DbDataReader reader = comando.ExecuteReader();
            if (reader.Read())
            {
                if (!reader.IsDBNull(0))
                {
                    dataAlteracao = reader.GetDateTime(0);
                }
            }
            reader.Close();
            reader.Dispose();
            comando.Dispose();

            return dataAlteracao;
        }

    }
}
