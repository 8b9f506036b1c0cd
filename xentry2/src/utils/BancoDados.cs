using System;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace xentry2.utils
{
    /// <summary>
    /// Conexao unica com o banco do DMS: Informix (Tipo 'I', via ODBC) ou Oracle (Tipo 'O').
    /// </summary>
    public class BancoDados
    {
        public static Char Tipo { get; set; }
        public static DbProviderFactory Fabrica { get; set; }
        public static DbConnection Conexao { get; set; }

        /// <summary>
        /// Quando true, ConverteSql nao grava o SQL no log.
        /// </summary>
        public static Boolean NoLog { get; set; }

        private static StreamWriter log;

        /// <summary>
        /// Abre a conexao do tipo configurado ('I' Informix, 'O' Oracle).
        /// </summary>
        public static void Conecta(String tipo, String host, String dataBase, String user, String passwd, StreamWriter log)
        {
            BancoDados.log = log;
            Tipo = Char.ToUpper(tipo.Trim()[0]);
            if (Tipo == 'I')
            {
                Fabrica = OdbcFactory.Instance;
                Conexao = Fabrica.CreateConnection();
                Conexao.ConnectionString = "DSN=" + host + ";Database=" + dataBase + ";Uid=" + user + ";Pwd=" + passwd;
            }
            else
            {
                Fabrica = OracleClientFactory.Instance;
                Conexao = Fabrica.CreateConnection();
                Conexao.ConnectionString = "Data Source=" + host + "/" + dataBase + ";User Id=" + user + ";Password=" + passwd;
            }
            Conexao.Open();
        }

        /// <summary>
        /// Converte o SQL para o dialeto do banco conectado: no Oracle os marcadores @nome passam a
        /// :nome e current passa a sysdate; o Informix usa o SQL como esta.
        /// </summary>
        public static String ConverteSql(String sql)
        {
            if (Tipo == 'O')
            {
                sql = Regex.Replace(sql, @"@(\w)", ":$1");
                sql = Regex.Replace(sql, @"\bcurrent\b", "sysdate", RegexOptions.IgnoreCase);
            }
            if (!NoLog && log != null)
                lock (log)
                {
                    log.WriteLine("SQL: " + sql);
                }
            return sql;
        }

        /// <summary>
        /// Texto da coluna sem espacos nas pontas, ou null quando a coluna e nula.
        /// </summary>
        public static String GetString(DbDataReader reader, int i)
        {
            return reader.IsDBNull(i) ? null : reader.GetString(i).Trim();
        }
    }
}
