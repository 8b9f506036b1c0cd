/*
 * Reads one row of table xeOrder by order id and maps it into three different job-order request
 * types, and writes a new xeOrder row from a transfer-to-DMS order. All four methods use the
 * shared connection BancoDados.Conexao and factory BancoDados.Fabrica, and run every statement and
 * parameter name through BancoDados.ConverteSql. BancoDados.Tipo picks the placeholder style: 'I'
 * gives positional "?" markers, any other value gives named "@" parameters. The three readers run
 * the same query with the same column mapping and differ only in their return type and in GetOrder
 * also copying OrderId. Flags are stored as 'S'/'N' text, and each optional value sets a matching
 * ...Specified property so consumers can tell an absent value from a default one. Insert joins the
 * caller's transaction; the readers set none.
 */
using System;
using System.IO;
using System.Data.Common;
using System.Globalization;
using xentry2.utils;
using System.Text;

namespace xentry2.dao {

    /// <remarks> Classe de acesso ao banco de dados. </remarks>
    public class OrderDAO {

        /// <summary> Retorna os dados de um pedido. </summary>
        public static InitJobRequestTypeJobOrder GetOrder(string orderId, StreamWriter log) {
            // The command reuses the shared connection as it is; nothing here opens or closes it.
            DbConnection conn = BancoDados.Conexao;

            // Stays null when no row matches, so callers must handle a null order.
            InitJobRequestTypeJobOrder ret = null;

            // carrega os dados
            DbCommand SelectOSCmd = BancoDados.Fabrica.CreateCommand();
            SelectOSCmd.Connection = conn;
            // The placeholder is spliced in before conversion: Tipo 'I' yields "where orderId=?",
            // anything else yields "where orderId=@OrderId".
            SelectOSCmd.CommandText = BancoDados.ConverteSql(String.Format(
                "select " +
                "   OrderId, " +
                "   ReceptionDate, " +
                "   ReturnDate, " +
                "   CostEstimateFlag, " +
                "   CostEstimateNote, " +
                "   CourtesyMobilityFlag, " +
                "   CourtesyMobilityNote, " +
                "   PaymentMethod, " +
                "   CostLimit, " +
                "   Currency, " +
                "   ReceptionType, " +
                "   ServiceAdvisor " +
                "from xeOrder " +
                "where orderId={0}", (BancoDados.Tipo == 'I' ? "?" : "@OrderId")));
            // The "@OrderId" name is added even for Tipo 'I', where the single "?" marker is bound
            // by position, so this must stay the only parameter.
            DbParameter prmOrderId = BancoDados.Fabrica.CreateParameter();
            prmOrderId.Direction = System.Data.ParameterDirection.Input;
            prmOrderId.ParameterName = BancoDados.ConverteSql("@OrderId");
            prmOrderId.DbType = System.Data.DbType.String;
            // A null id is sent as the empty string, so the query matches only rows whose orderId
            // is empty, and usually returns null.
            prmOrderId.Value = orderId ?? "";
            SelectOSCmd.Parameters.Add(prmOrderId);
            DbDataReader reader = SelectOSCmd.ExecuteReader();

            // Ordinals 0 to 11 follow the select list, so reordering the columns breaks every GetX
            // call below; if several rows share the id, each overwrites ret and the last one wins.
            while (reader.Read()) {
                ret = new InitJobRequestTypeJobOrder() {
                    OrderId = (!reader.IsDBNull(0) ? reader.GetString(0).Trim() : null)
                };
                if (!reader.IsDBNull(1)) {
                    // ToUniversalTime treats a value of Unspecified kind as local time, so 10:00
                    // read on a UTC-3 machine becomes 13:00 UTC.
                    ret.ReceptionDate = reader.GetDateTime(1).ToUniversalTime();
                    ret.ReceptionDateSpecified = true;
                }
                if (!reader.IsDBNull(2)) {
                    ret.ReturnDate = reader.GetDateTime(2).ToUniversalTime();
                    ret.ReturnDateSpecified = true;
                }
                if (!reader.IsDBNull(3)) {
                    // True only for the exact trimmed text "S"; "N", "s" or "" give false, yet
                    // Specified is still set because the column wasn't null.
                    ret.CostEstimateFlag = reader.GetString(3).Trim().Equals("S");
                    ret.CostEstimateFlagSpecified = true;
                }
                if (!reader.IsDBNull(4)) {
                    // Notes are kept only when non-null; an absent note leaves the property at its
                    // default and has no Specified flag.
                    ret.CostEstimateNote = reader.GetString(4).Trim();
                }
                if (!reader.IsDBNull(5)) {
                    ret.CourtesyMobilityFlag = reader.GetString(5).Trim().Equals("S");
                    ret.CourtesyMobilityFlagSpecified = true;
                }
                if (!reader.IsDBNull(6)) {
                    ret.CourtesyMobilityNote = reader.GetString(6).Trim();
                }
                if (!reader.IsDBNull(7)) {
                    ret.PaymentMethod = reader.GetString(7).Trim();
                }
                if (!reader.IsDBNull(8)) {
                    // For Tipo 'I' the column comes back as text: dots become commas and pt-BR
                    // parsing reads the comma as decimal separator, so "1234.50" becomes "1234,50"
                    // and then 1234.50m. Other providers return the decimal directly.
                    if (BancoDados.Tipo == 'I')
                        ret.CostLimit = decimal.Parse(reader.GetString(8).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));
                    else ret.CostLimit = reader.GetDecimal(8);
                    ret.CostLimitSpecified = true;
                }
                if (!reader.IsDBNull(9)) {
                    ret.Currency = reader.GetString(9).Trim();
                }
                if (!reader.IsDBNull(10)) {
                    ret.ReceptionType = reader.GetString(10).Trim();
                }
                if (!reader.IsDBNull(11)) {
                    ret.ServiceAdvisor = reader.GetString(11).Trim();
                }
            }
            // Closing the reader doesn't close the connection, which stays open for later
            // commands.
            reader.Close();

            return ret;
        }

        /// <summary> Retorna os dados de um pedido. </summary>
        public static TransferJobToAsmRequestTypeJobOrder GetOrderToAsm(String orderId)
        {
            // Returned as null when no row has this id.
            TransferJobToAsmRequestTypeJobOrder ret = null;

            // carrega os dados
            DbConnection conn = BancoDados.Conexao;
            // Same query, parameter and column mapping as GetOrder; a change to xeOrder columns
            // has to be repeated in all three readers.
            DbCommand SelectOSCmd = BancoDados.Fabrica.CreateCommand();
            SelectOSCmd.Connection = conn;
            SelectOSCmd.CommandText = BancoDados.ConverteSql(String.Format(
                "select " +
                "   OrderId, " +
                "   ReceptionDate, " +
                "   ReturnDate, " +
                "   CostEstimateFlag, " +
                "   CostEstimateNote, " +
                "   CourtesyMobilityFlag, " +
                "   CourtesyMobilityNote, " +
                "   PaymentMethod, " +
                "   CostLimit, " +
                "   Currency, " +
                "   ReceptionType, " +
                "   ServiceAdvisor " +
                "from xeOrder " +
                "where orderId={0}", (BancoDados.Tipo == 'I' ? "?" : "@OrderId")));
            DbParameter prmOrderId = BancoDados.Fabrica.CreateParameter();
            prmOrderId.Direction = System.Data.ParameterDirection.Input;
            prmOrderId.ParameterName = BancoDados.ConverteSql("@OrderId");
            prmOrderId.DbType = System.Data.DbType.String;
            prmOrderId.Value = orderId ?? "";
            SelectOSCmd.Parameters.Add(prmOrderId);
            // The reader is not tied to any transaction, so it sees only what the connection can
            // see outside one.
            DbDataReader reader = SelectOSCmd.ExecuteReader();

            while (reader.Read()) {
                // Column 0 is selected but not copied here; only GetOrder fills OrderId.
                ret = new TransferJobToAsmRequestTypeJobOrder();
                if (!reader.IsDBNull(1)) {
                    ret.ReceptionDate = reader.GetDateTime(1).ToUniversalTime();
                    ret.ReceptionDateSpecified = true;
                }
                if (!reader.IsDBNull(2)) {
                    ret.ReturnDate = reader.GetDateTime(2).ToUniversalTime();
                    ret.ReturnDateSpecified = true;
                }
                if (!reader.IsDBNull(3)) {
                    ret.CostEstimateFlag = reader.GetString(3).Trim().Equals("S");
                    ret.CostEstimateFlagSpecified = true;
                }
                if (!reader.IsDBNull(4)) {
                    ret.CostEstimateNote = reader.GetString(4).Trim();
                }
                if (!reader.IsDBNull(5)) {
                    ret.CourtesyMobilityFlag = reader.GetString(5).Trim().Equals("S");
                    ret.CourtesyMobilityFlagSpecified = true;
                }
                if (!reader.IsDBNull(6)) {
                    ret.CourtesyMobilityNote = reader.GetString(6).Trim();
                }
                if (!reader.IsDBNull(7)) {
                    ret.PaymentMethod = reader.GetString(7).Trim();
                }
                if (!reader.IsDBNull(8)) {
                    // Same text-to-decimal path as GetOrder: dots become commas, then the value is
                    // parsed with pt-BR.
                    if (BancoDados.Tipo == 'I')
                        ret.CostLimit = decimal.Parse(reader.GetString(8).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));
                    else ret.CostLimit = reader.GetDecimal(8);
                    ret.CostLimitSpecified = true;
                }
                if (!reader.IsDBNull(9)) {
                    ret.Currency = reader.GetString(9).Trim();
                }
                if (!reader.IsDBNull(10)) {
                    ret.ReceptionType = reader.GetString(10).Trim();
                }
                if (!reader.IsDBNull(11)) {
                    ret.ServiceAdvisor = reader.GetString(11).Trim();
                }
            }
            // Frees the reader before returning; the shared connection stays open.
            reader.Close();

            return ret;
        }

        /// <summary> Retorna os dados para finalizar um pedido. </summary>
        public static FinishOrderRequestTypeJobOrder GetOrderFinish(String orderId)
        {
            // Null when the id matches no row, as in the other readers.
            FinishOrderRequestTypeJobOrder ret = null;

            // carrega os dados
            DbConnection conn = BancoDados.Conexao;
            // Third copy of the xeOrder query; keep its select list and ordinals in step with the
            // other two.
            DbCommand SelectOSCmd = BancoDados.Fabrica.CreateCommand();
            SelectOSCmd.Connection = conn;
            SelectOSCmd.CommandText = BancoDados.ConverteSql(String.Format(
                "select " +
                "   OrderId, " +
                "   ReceptionDate, " +
                "   ReturnDate, " +
                "   CostEstimateFlag, " +
                "   CostEstimateNote, " +
                "   CourtesyMobilityFlag, " +
                "   CourtesyMobilityNote, " +
                "   PaymentMethod, " +
                "   CostLimit, " +
                "   Currency, " +
                "   ReceptionType, " +
                "   ServiceAdvisor " +
                "from xeOrder " +
                "where orderId={0}", (BancoDados.Tipo == 'I' ? "?" : "@OrderId")));
            DbParameter prmOrderId = BancoDados.Fabrica.CreateParameter();
            prmOrderId.Direction = System.Data.ParameterDirection.Input;
            prmOrderId.ParameterName = BancoDados.ConverteSql("@OrderId");
            prmOrderId.DbType = System.Data.DbType.String;
            prmOrderId.Value = orderId ?? "";
            SelectOSCmd.Parameters.Add(prmOrderId);
            DbDataReader reader = SelectOSCmd.ExecuteReader();

            while (reader.Read()) {
                // Like GetOrderToAsm, this ignores column 0, and if several rows match, the last
                // one fills the result.
                ret = new FinishOrderRequestTypeJobOrder();
                if (!reader.IsDBNull(1)) {
                    ret.ReceptionDate = reader.GetDateTime(1).ToUniversalTime();
                    ret.ReceptionDateSpecified = true;
                }
                if (!reader.IsDBNull(2)) {
                    ret.ReturnDate = reader.GetDateTime(2).ToUniversalTime();
                    ret.ReturnDateSpecified = true;
                }
                if (!reader.IsDBNull(3)) {
                    // Only an exact trimmed "S" reads as true.
                    ret.CostEstimateFlag = reader.GetString(3).Trim().Equals("S");
                    ret.CostEstimateFlagSpecified = true;
                }
                if (!reader.IsDBNull(4)) {
                    ret.CostEstimateNote = reader.GetString(4).Trim();
                }
                if (!reader.IsDBNull(5)) {
                    ret.CourtesyMobilityFlag = reader.GetString(5).Trim().Equals("S");
                    ret.CourtesyMobilityFlagSpecified = true;
                }
                if (!reader.IsDBNull(6)) {
                    ret.CourtesyMobilityNote = reader.GetString(6).Trim();
                }
                if (!reader.IsDBNull(7)) {
                    ret.PaymentMethod = reader.GetString(7).Trim();
                }
                if (!reader.IsDBNull(8)) {
                    // Text-based decimal parse for Tipo 'I', direct decimal read otherwise.
                    if (BancoDados.Tipo == 'I')
                        ret.CostLimit = decimal.Parse(reader.GetString(8).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));
                    else ret.CostLimit = reader.GetDecimal(8);
                    ret.CostLimitSpecified = true;
                }
                if (!reader.IsDBNull(9)) {
                    ret.Currency = reader.GetString(9).Trim();
                }
                if (!reader.IsDBNull(10)) {
                    ret.ReceptionType = reader.GetString(10).Trim();
                }
                if (!reader.IsDBNull(11)) {
                    ret.ServiceAdvisor = reader.GetString(11).Trim();
                }
            }
            // Closes the reader but leaves the connection open.
            reader.Close();

            return ret;
        }

        /// <summary> Insere os dados do pedido. </summary>
        /// <param name="order">Os dados do pedido a serem inseridos.</param>
        /// <param name="tr">O objeto de transacao.</param>
        public static void Insert(TransferJobToDmsRequestTypeJobOrder order, DbTransaction tr) {
            // conexao
            DbConnection conn = BancoDados.Conexao;
            // Insert reuses the shared connection; the transaction tr must belong to that same
            // connection, since ADO.NET rejects a command whose transaction comes from another
            // connection.
            DbCommand InsertOsCmd = BancoDados.Fabrica.CreateCommand();
            InsertOsCmd.Connection = conn;
            InsertOsCmd.Transaction = tr;
            // There is no column list, so the values must follow the physical column order of
            // xeOrder: OrderId, ReceptionDate, ReturnDate, CostEstimateFlag, CostEstimateNote,
            // CourtesyMobilityFlag, CourtesyMobilityNote, PaymentMethod, CostLimit, Currency,
            // ReceptionType, ServiceAdvisor.
            string sql = "insert into xeOrder values (";
            if (BancoDados.Tipo == 'I') sql += ("?");
            else sql += ("@OrderId");
            // ReceptionDate and ReturnDate are always written as null by this method.
            sql+=", null";
            sql+=(", null");
            // Flags are inlined as literals: 'S' only when the flag is both specified and true, so
            // an unspecified flag is stored as 'N' and later reads back as false with Specified
            // set.
            if (order.CostEstimateFlagSpecified && order.CostEstimateFlag) sql += (", 'S'");
            else sql += (", 'N'");
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @CostEstimateNote");
            if (order.CourtesyMobilityFlagSpecified && order.CourtesyMobilityFlag) sql += (", 'S'");
            else sql += (", 'N'");
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @CourtesyMobilityNote");
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @PaymentMethod");
            if (!order.CostLimitSpecified) sql += (", null");
            else sql = sql + ", '" + order.CostLimit.ToString().Replace(",", ".") + "'";
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @Currency");
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @ReceptionType");
            if (BancoDados.Tipo == 'I') sql += (", ?");
            else sql += (", @ServiceAdvisor");
            // For Tipo 'I' six more nulls follow, so that statement supplies eighteen values
            // against twelve in the other branch; the table shape must match whichever branch
            // runs.
            if (BancoDados.Tipo == 'I') {
                sql += (", null");
                sql += (", null");
                sql += (", null");
                sql += (", null");
                sql += (", null");
                sql += (", null");
                sql += (")");
            } else {
                sql += (")");
            }
            // Conversion happens once on the finished text, after all branches have added their
            // markers.
            InsertOsCmd.CommandText = BancoDados.ConverteSql(sql);

            // parametros
            DbParameter prmOrderId = BancoDados.Fabrica.CreateParameter();
            prmOrderId.Direction = System.Data.ParameterDirection.Input;
            prmOrderId.ParameterName = BancoDados.ConverteSql("@OrderId");
            prmOrderId.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmOrderId);
            // Setting Value after Add still takes effect because the collection holds the same
            // parameter object; a null id is stored as the empty string rather than NULL.
            prmOrderId.Value = order.OrderId ?? "";

            DbParameter prmCostEstimateNote = BancoDados.Fabrica.CreateParameter();
            prmCostEstimateNote.Direction = System.Data.ParameterDirection.Input;
            prmCostEstimateNote.ParameterName = BancoDados.ConverteSql("@CostEstimateNote");
            prmCostEstimateNote.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmCostEstimateNote);
            // DBNull.Value is how ADO.NET sends SQL NULL, so a missing note becomes a NULL column
            // instead of an empty string.
            if (order.CostEstimateNote != null) prmCostEstimateNote.Value = order.CostEstimateNote;
            else prmCostEstimateNote.Value = DBNull.Value;

            // Built like the cost-estimate note: NULL when the order has no text.
            DbParameter prmCourtesyMobilityNote = BancoDados.Fabrica.CreateParameter();
            prmCourtesyMobilityNote.Direction = System.Data.ParameterDirection.Input;
            prmCourtesyMobilityNote.ParameterName = BancoDados.ConverteSql("@CourtesyMobilityNote");
            prmCourtesyMobilityNote.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmCourtesyMobilityNote);
            if (order.CourtesyMobilityNote != null) prmCourtesyMobilityNote.Value = order.CourtesyMobilityNote;
            else prmCourtesyMobilityNote.Value = DBNull.Value;

            // A null payment method is stored as NULL, which the readers leave unset.
            DbParameter prmPaymentMethod = BancoDados.Fabrica.CreateParameter();
            prmPaymentMethod.Direction = System.Data.ParameterDirection.Input;
            prmPaymentMethod.ParameterName = BancoDados.ConverteSql("@PaymentMethod");
            prmPaymentMethod.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmPaymentMethod);
            if (order.PaymentMethod != null) prmPaymentMethod.Value = order.PaymentMethod;
            else prmPaymentMethod.Value = DBNull.Value;

            // Currency follows the same null-to-DBNull rule.
            DbParameter prmCurrency = BancoDados.Fabrica.CreateParameter();
            prmCurrency.Direction = System.Data.ParameterDirection.Input;
            prmCurrency.ParameterName = BancoDados.ConverteSql("@Currency");
            prmCurrency.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmCurrency);
            if (order.Currency != null) prmCurrency.Value = order.Currency;
            else prmCurrency.Value = DBNull.Value;

            // ReceptionType follows the same null-to-DBNull rule.
            DbParameter prmReceptionType = BancoDados.Fabrica.CreateParameter();
            prmReceptionType.Direction = System.Data.ParameterDirection.Input;
            prmReceptionType.ParameterName = BancoDados.ConverteSql("@ReceptionType");
            prmReceptionType.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmReceptionType);
            if (order.ReceptionType != null) prmReceptionType.Value = order.ReceptionType;
            else prmReceptionType.Value = DBNull.Value;

            // ServiceAdvisor is the last marker in the statement, so this parameter must stay
            // last.
            DbParameter prmServiceAdvisor = BancoDados.Fabrica.CreateParameter();
            prmServiceAdvisor.Direction = System.Data.ParameterDirection.Input;
            prmServiceAdvisor.ParameterName = BancoDados.ConverteSql("@ServiceAdvisor");
            prmServiceAdvisor.DbType = System.Data.DbType.String;
            InsertOsCmd.Parameters.Add(prmServiceAdvisor);
            if (order.ServiceAdvisor != null) prmServiceAdvisor.Value = order.ServiceAdvisor;
            else prmServiceAdvisor.Value = DBNull.Value;

            // Any failure propagates as an exception; commit or rollback is left to the caller
            // that owns tr.
            InsertOsCmd.ExecuteNonQuery();
        }
    }
}
