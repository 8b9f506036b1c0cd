/*
 * Reads the database version string, from caversao on Informix and from ger_dbversao on Oracle.
 */
using System;
using System.Web.Services.Protocols;
using xentry2.modelo;
using xentry2.utils;
using System.Data.Common;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data.OleDb;
using System.Text;

namespace xentry2.dao
{
    // ReSharper disable once InconsistentNaming
    public class VersaoDao
    {
        public static String GetVersao()
        {
            // This value is returned unchanged when the query finds no row.
            String versao = "v07.20.01";

            DbConnection conexao = BancoDados.Conexao;

            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            DbDataReader reader;

            if (BancoDados.Tipo == 'I') // Informix
            {
                comando.CommandText = BancoDados.ConverteSql("select first 1 versao from caversao order by dtocorrencia desc");
            }
            else // Oracle
            {
                comando.CommandText = BancoDados.ConverteSql("select versao from ger_dbversao");
            }

            reader = comando.ExecuteReader();
            // Informix selects only the newest row by dtocorrencia. On Oracle every row is read
            // and the last one read wins.
            while (reader.Read())
            {
                versao = reader.GetString(0).Trim();
            }
            reader.Close();

            return versao;
        }

    }
}
