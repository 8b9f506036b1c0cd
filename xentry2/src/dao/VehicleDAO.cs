/*
 * Reads and writes the vehicle row tied to a service order in xeVehicle, on Informix or Oracle.
 * GetVehicle builds a TypeVehicle from the row and leaves the registration and engine numbers in
 * the static RegistrationNumber and EngineNumber properties. Callers therefore read those
 * properties after the call, and all callers share them. Insert writes one row inside the caller's
 * transaction, with the values in table column order.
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
    public class VehicleDAO
    {
        /// <summary>
        /// Set only by GetVehicle, from the last row it reads. It keeps its previous value when no
        /// row matches.
        /// </summary>
        public static String RegistrationNumber { get; set; }
        public static String EngineNumber { get; set; }

        /// <summary>
        /// Duplica as aspas simples para uso do valor em um literal SQL
        /// </summary>
        private static String Escapa(String valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Obtém dados do veículo
        /// </summary>
        /// <param name="orderId">Número da OS</param>
        /// <returns></returns>
        public static TypeVehicle GetVehicle(String orderId)
        {
            DbConnection conexao = BancoDados.Conexao;
            TypeVehicle vehicle = null;

            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;

            // orderId is trimmed before quoting, so a null orderId throws NullReferenceException
            // before any query runs.
            comando.CommandText = BancoDados.ConverteSql(String.Format(
                "select   FIN,   FirstRegistrationDate,   RegistrationNumber,   EngineNumber from xeVehicle where OrderId='{0}'", Escapa(orderId.Trim())));
            DbDataReader reader = comando.ExecuteReader();

            // When several rows match, each row replaces the previous one and the last wins. When
            // none match, the method returns null.
            while (reader.Read())
            {
                vehicle = new TypeVehicle();
                if (!reader.IsDBNull(0))
                {
                    vehicle.FIN = reader.GetString(0).Trim();
                }
                if (!reader.IsDBNull(1))
                {
                    vehicle.FirstRegistrationDate = reader.GetDateTime(1);
                    // The Specified flag records that a date was read, which a default DateTime
                    // value alone cannot show.
                    vehicle.FirstRegistrationDateSpecified = true;
                }
                if (!reader.IsDBNull(2))
                {
                    RegistrationNumber = reader.GetString(2).Trim();
                }
                else
                {
                    RegistrationNumber = null;
                }
                if (!reader.IsDBNull(3))
                {
                    EngineNumber = reader.GetString(3).Trim();
                }
                else
                {
                    EngineNumber = null;
                }
            }
            reader.Close();

            return vehicle;
        }

        /// <summary>
        /// Grava um novo veículo
        /// </summary>
        /// <param name="vehicle"></param>
        public static void Insert(TypeVehicle vehicle, TypeRegistration registration, TransferJobToDmsRequestTypeJobPowerEngine engine, String orderId, DbTransaction tr)
        {
            DbConnection conexao = BancoDados.Conexao;

            DbCommand comando = BancoDados.Fabrica.CreateCommand();
            comando.Connection = conexao;
            // The insert joins the caller's transaction, and committing or rolling back is left to
            // the caller.
            comando.Transaction = tr;

            // The values are given without a column list, so their order must match the table's
            // columns: order id, FIN, registration number, first registration date, engine number,
            // and one more trailing value on Informix.
            String sql = "insert into xeVehicle values (";
            sql += "'" + Escapa(orderId) + "'";
            sql += ", '" + Escapa(vehicle.FIN) + "'";
            if (registration != null && registration.Number != null && !registration.Number.Trim().Equals(""))
            {
                sql += ", '" + Escapa(registration.Number.Trim()) + "'";
            }
            else
            {
                // A missing or blank registration number is stored as a single space, not null.
                sql += ", ' '";
            }

            if (!vehicle.FirstRegistrationDateSpecified)
            {
                sql += ", null";
            }
            else
            {
                if (BancoDados.Tipo == 'O') // Oracle
                {
                    // The date is written as yyyy-MM-dd HH:mm:ss text. Oracle converts it with
                    // TO_DATE, and Informix takes the string literal as it is.
                    sql += ", TO_DATE('" + vehicle.FirstRegistrationDate.ToString("yyyy-MM-dd HH:mm:ss") + "', 'yyyy/mm/dd HH24:MI:SS')";
                }
                else // Informix
                {
                    sql += ", '" + vehicle.FirstRegistrationDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
            }

            if (engine != null && engine.IdentificationNumber != null)
            {
                sql += ", '" + Escapa(engine.IdentificationNumber.Trim()) + "'";
            }
            else
            {
                // A missing engine or engine number stores null.
                sql += ", null";
            }

            // Informix insere o serial de forma automática
            if (BancoDados.Tipo == 'I') // Informix
            {
                sql += ", null";
                sql += ")";
            }
            else // Oracle
            {
                sql += ")";
            }

            comando.CommandText = BancoDados.ConverteSql(sql);
            comando.ExecuteNonQuery();
        }
    }
}
