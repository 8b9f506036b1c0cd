/*
 * Reads and writes an order's service measures, each with at most one package stored through
 * PackageDAO. Reading runs one PackageDAO lookup for each measure row. Writing inserts the measure
 * and then its package in the same transaction tr. Unlike PartDAO, the names passed to Marcador
 * and AdicionaParametro already carry the '@'.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using xentry2.utils;

namespace xentry2.dao
{
    /// <summary>
    /// Medidas de servico da OS (xeServiceMeasure: OrderId, InternalId, ExternalId, Description).
    /// O pacote de cada medida fica em xePackage, com os ids da medida no lugar dos do concern.
    /// </summary>
    public class ServiceMeasureDAO
    {
        private static string Marcador(string nome)
        {
            if (BancoDados.Tipo == 'I')
                return "?";
            return nome;
        }

        private static void AdicionaParametro(DbCommand command, string nome, string valor)
        {
            DbParameter parametro = BancoDados.Fabrica.CreateParameter();
            parametro.Direction = ParameterDirection.Input;
            // Converted with ConverteSql, as the command text is, so the two names stay equal.
            parametro.ParameterName = BancoDados.ConverteSql(nome);
            parametro.DbType = DbType.String;
            if (valor != null)
                parametro.Value = valor;
            else
                parametro.Value = DBNull.Value;
            command.Parameters.Add(parametro);
        }

        public static TypeServiceMeasure[] GetServiceMeasures(string orderId)
        {
            List<TypeServiceMeasure> medidas = new List<TypeServiceMeasure>();
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = BancoDados.Conexao;
            command.CommandText = BancoDados.ConverteSql(
                "select InternalId, ExternalId, Description from xeServiceMeasure where OrderId = " + Marcador("@OrderId"));
            // orderId is bound untrimmed here, while Insert trims it.
            AdicionaParametro(command, "@OrderId", orderId);
            DbDataReader dr = command.ExecuteReader();
            while (dr.Read())
            {
                TypeServiceMeasure medida = new TypeServiceMeasure();
                if (!dr.IsDBNull(0))
                    medida.InternalId = dr.GetString(0).Trim();
                if (!dr.IsDBNull(1))
                    medida.ExternalId = dr.GetString(1).Trim();
                if (!dr.IsDBNull(2))
                    medida.Description = dr.GetString(2).Trim();
                // The package lookup uses the measure's trimmed ids, which are null when the
                // column was NULL.
                medida.ServiceMeasurePackage = PackageDAO.GetMeasurePackages(orderId, medida.InternalId, medida.ExternalId);
                medidas.Add(medida);
            }
            dr.Close();
            return medidas.ToArray();
        }

        /// <summary>
        /// Grava a medida e o seu pacote na transacao tr; ids em branco sao gravados como ' '.
        /// </summary>
        public static void Insert(TypeServiceMeasure medida, string orderId, DbTransaction tr)
        {
            DbCommand command = BancoDados.Fabrica.CreateCommand();
            command.Connection = BancoDados.Conexao;
            command.Transaction = tr;
            command.CommandText = BancoDados.ConverteSql(
                "insert into xeServiceMeasure values (" + Marcador("@OrderId") + ", " + Marcador("@InternalId") + ", " +
                Marcador("@ExternalId") + ", " + Marcador("@Description") + ")");
            AdicionaParametro(command, "@OrderId", orderId.Trim());
            // Only null or empty ids become ' '; an id made of spaces is trimmed to an empty
            // string. Example: null gives " ", and " m1 " gives "m1".
            AdicionaParametro(command, "@InternalId", String.IsNullOrEmpty(medida.InternalId) ? " " : medida.InternalId.Trim());
            AdicionaParametro(command, "@ExternalId", String.IsNullOrEmpty(medida.ExternalId) ? " " : medida.ExternalId.Trim());
            AdicionaParametro(command, "@Description", medida.Description);
            command.ExecuteNonQuery();

            // The package is stored with the measure's ids as given, not with the trimmed or ' '
            // values written above, and only when the measure has one.
            if (medida.ServiceMeasurePackage != null)
                PackageDAO.Insert(medida.ServiceMeasurePackage, orderId, medida.InternalId, medida.ExternalId, tr);
        }
    }
}
