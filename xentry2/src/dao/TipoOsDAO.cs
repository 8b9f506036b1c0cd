/*
 * Loads every row of xeInvoiceCode, sorted by invoicecodeid, into
 * GetDmsSettingsResponseTypeInvoiceCode objects with a trimmed id and description, and returns
 * them as an array.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using xentry2.modelo;
using xentry2.utils;
using System.Data.Common;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

namespace xentry2.dao
{
    // ReSharper disable once InconsistentNaming
    public class TipoOsDAO
    {
        /// <summary>
        /// Carrega tipos de os do banco de dados
        /// </summary>
        /// <returns></returns>
        public static GetDmsSettingsResponseTypeInvoiceCode[] GetInvoiceCodes()
        {
            List < GetDmsSettingsResponseTypeInvoiceCode> invoices = new List<GetDmsSettingsResponseTypeInvoiceCode>();
            DbConnection conexao = BancoDados.Conexao;

            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;
            comando.CommandText = BancoDados.ConverteSql("select   invoicecodeid,   description from xeInvoiceCode order by invoicecodeid");
            DbDataReader reader = comando.ExecuteReader();

            while (reader.Read())
            {
                GetDmsSettingsResponseTypeInvoiceCode invoice = new GetDmsSettingsResponseTypeInvoiceCode();
                // A null column leaves the property unset instead of storing empty text. An empty
                // table yields an empty array, not null.
                if (!reader.IsDBNull(0))
                {
                    invoice.InvoiceCodeID = reader.GetString(0).Trim();
                }
                if (!reader.IsDBNull(1))
                {
                    invoice.Description = reader.GetString(1).Trim();
                }
                invoices.Add(invoice);
            }
            reader.Close();

            return invoices.ToArray();
        }
    }
}
