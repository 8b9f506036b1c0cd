/*
 * Reads and writes order items in a table whose name is passed in, so the same code serves xePart
 * here and xeWorkItem through WorkItemDAO. Le and Grava work on items tied to a concern and,
 * optionally, a package. GravaGetPrices and LePrecos form the price round trip: the requested
 * items are written with blank concern and package ids, prices and notification ids are filled in
 * later, and LePrecos reads back exactly those blank-id rows. Every query is built with
 * MarcadorParametro and AdicionaParametro and passed through BancoDados.ConverteSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using xentry2.utils;

namespace xentry2.dao
{
    /// <summary>
    /// Pecas da OS (xePart). As tabelas xePart e xeWorkItem tem as mesmas colunas, por isso
    /// WorkItemDAO usa os metodos internos daqui com a sua tabela: OrderId, ConcernInternalId,
    /// ConcernExternalId, PackageInternalId, PackageExternalId, InternalId, ExternalId, Number,
    /// Description, Quantity, NetLocalPrice, GrossLocalPrice, Currency, NotificationId.
    /// </summary>
    public class PartDAO
    {
        private static string MarcadorParametro(string nome)
        {
            if (BancoDados.Tipo == 'I')
                return "?";
            return "@" + nome;
        }

        private static void AdicionaParametro(DbCommand cmd, string nome, string valor)
        {
            DbParameter param = BancoDados.Fabrica.CreateParameter();
            param.Direction = ParameterDirection.Input;
            // The name goes through the same ConverteSql as the command text, so it matches the
            // converted marker.
            param.ParameterName = BancoDados.ConverteSql("@" + nome);
            // Every value, numbers included, is bound as a string; Grava turns Quantity into text
            // with the invariant culture first.
            param.DbType = DbType.String;
            if (valor == null)
                param.Value = DBNull.Value;
            else
                param.Value = valor;
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Id em branco ou nulo e gravado e procurado como ' ', como em PackageDAO.
        /// </summary>
        private static string Id(string id)
        {
            // Example: null, "" and "   " all give " ", while " p1 " gives "p1"; storing a blank
            // instead of NULL lets the equality filters in Le and LePrecos match items that have
            // no concern or package.
            return (id == null || id.Trim().Equals("")) ? " " : id.Trim();
        }

        private static decimal LeDecimal(IDataReader reader, int column)
        {
            // With Tipo 'I' the column is read as text and parsed in the pt-BR culture, where ','
            // is the decimal separator: "10.5" becomes "10,5" and parses to 10.5.
            if (BancoDados.Tipo == 'I')
                return System.Decimal.Parse(reader.GetString(column).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));
            return reader.GetDecimal(column);
        }

        public static TypePart[] GetParts(string orderId, string concernInternalId, string concernExternalId)
        {
            // Null package ids become ' ', so only the concern's items outside any package are
            // returned.
            return Le<TypePart>("xePart", orderId, concernInternalId, concernExternalId, null, null);
        }

        public static TypePartWoPrices[] GetPartsWoPrices(string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId)
        {
            // Here T is TypePartWoPrices itself, which is not a TypePart, so the price columns are
            // ignored; the package ids pick the items of one package.
            return Le<TypePartWoPrices>("xePart", orderId, concernInternalId, concernExternalId, packageInternalId, packageExternalId);
        }

        public static void Insert(TypePartWoPrices part, string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId, DbTransaction tr)
        {
            Grava("xePart", part, orderId, concernInternalId, concernExternalId, packageInternalId, packageExternalId, tr);
        }

        public static void InsertPartsGetPrices(GetPricesRequestTypePart[] parts, string orderId, DbConnection conexao, DbTransaction tr)
        {
            GravaGetPrices("xePart", parts, orderId, conexao, tr);
        }

        public static GetPricesResponseTypePart[] GetPricesParts(string orderId, StreamWriter log)
        {
            // Notifications for parts use the label 'Peça'.
            return LePrecos<GetPricesResponseTypePart>("xePart", orderId, "Peça");
        }

        /// <summary>
        /// Le os itens de um concern (e de um pacote dele, ou fora de pacote quando os ids do pacote
        /// sao nulos). Os precos sao lidos quando T os tem.
        /// </summary>
        internal static T[] Le<T>(string tabela, string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId) where T : TypePartWoPrices, new()
        {
            List<T> itens = new List<T>();
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = BancoDados.Conexao;
            // The column positions 0 to 7 read below follow this select list.
            cmd.CommandText = BancoDados.ConverteSql(String.Format(
                "select InternalId, ExternalId, Number, Description, Quantity, NetLocalPrice, GrossLocalPrice, Currency " +
                "from {0} where OrderId={1} and ConcernInternalId={2} and ConcernExternalId={3} " +
                "and PackageInternalId={4} and PackageExternalId={5}",
                tabela,
                MarcadorParametro("OrderId"),
                MarcadorParametro("ConcernInternalId"),
                MarcadorParametro("ConcernExternalId"),
                MarcadorParametro("PackageInternalId"),
                MarcadorParametro("PackageExternalId")));
            // orderId is trimmed but not normalised, so a null orderId throws here.
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            AdicionaParametro(cmd, "ConcernInternalId", Id(concernInternalId));
            AdicionaParametro(cmd, "ConcernExternalId", Id(concernExternalId));
            AdicionaParametro(cmd, "PackageInternalId", Id(packageInternalId));
            AdicionaParametro(cmd, "PackageExternalId", Id(packageExternalId));

            IDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                T item = new T();
                if (!reader.IsDBNull(0))
                    item.InternalId = reader.GetString(0).Trim();
                if (!reader.IsDBNull(1))
                    item.ExternalId = reader.GetString(1).Trim();
                if (!reader.IsDBNull(2))
                    item.Number = reader.GetString(2).Trim();
                if (!reader.IsDBNull(3))
                    item.Description = reader.GetString(3).Trim();
                // QuantitySpecified follows whether the column is NULL, so a NULL quantity is left
                // out instead of being read as zero.
                item.QuantitySpecified = !reader.IsDBNull(4);
                if (item.QuantitySpecified)
                    item.Quantity = LeDecimal(reader, 4);

                // Prices are filled only when T is or derives from TypePart; for any other type,
                // columns 5 to 7 are fetched but ignored.
                TypePart comPreco = item as TypePart;
                if (comPreco != null)
                {
                    comPreco.NetLocalPriceSpecified = !reader.IsDBNull(5);
                    if (comPreco.NetLocalPriceSpecified)
                        comPreco.NetLocalPrice = LeDecimal(reader, 5);
                    comPreco.GrossLocalPriceSpecified = !reader.IsDBNull(6);
                    if (comPreco.GrossLocalPriceSpecified)
                        comPreco.GrossLocalPrice = LeDecimal(reader, 6);
                    if (!reader.IsDBNull(7))
                        comPreco.Currency = reader.GetString(7).Trim();
                }
                itens.Add(item);
            }
            reader.Close();

            // An empty result gives an empty array, unlike LePrecos, which returns null.
            return itens.ToArray();
        }

        /// <summary>
        /// Grava um item de um concern ou de um pacote; precos e notificacao ficam nulos.
        /// </summary>
        internal static void Grava(string tabela, TypePartWoPrices item, string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId, DbTransaction tr)
        {
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = BancoDados.Conexao;
            cmd.Transaction = tr;
            // Values are positional in the table's column order; the four trailing nulls leave
            // NetLocalPrice, GrossLocalPrice, Currency and NotificationId empty.
            cmd.CommandText = BancoDados.ConverteSql(String.Format(
                "insert into {0} values ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}, {10}, null, null, null, null)",
                tabela,
                MarcadorParametro("OrderId"),
                MarcadorParametro("ConcernInternalId"),
                MarcadorParametro("ConcernExternalId"),
                MarcadorParametro("PackageInternalId"),
                MarcadorParametro("PackageExternalId"),
                MarcadorParametro("InternalId"),
                MarcadorParametro("ExternalId"),
                MarcadorParametro("Number"),
                MarcadorParametro("Description"),
                MarcadorParametro("Quantity")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            AdicionaParametro(cmd, "ConcernInternalId", Id(concernInternalId));
            AdicionaParametro(cmd, "ConcernExternalId", Id(concernExternalId));
            AdicionaParametro(cmd, "PackageInternalId", Id(packageInternalId));
            AdicionaParametro(cmd, "PackageExternalId", Id(packageExternalId));
            // Item ids go through Id like the concern and package ids, but Number and Description
            // are stored as given and may be NULL.
            AdicionaParametro(cmd, "InternalId", Id(item.InternalId));
            AdicionaParametro(cmd, "ExternalId", Id(item.ExternalId));
            AdicionaParametro(cmd, "Number", item.Number);
            AdicionaParametro(cmd, "Description", item.Description);
            // Example: a Quantity of 2.5 is sent as "2.5" whatever the thread culture; an
            // unspecified quantity is stored as NULL.
            AdicionaParametro(cmd, "Quantity", item.QuantitySpecified ? item.Quantity.ToString(CultureInfo.InvariantCulture) : null);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Substitui os itens da OS pelos itens pedidos no GetPrices, sem concern e sem pacote; o DMS
        /// preenche os precos depois.
        /// </summary>
        internal static void GravaGetPrices(string tabela, GetPricesRequestTypePart[] itens, string orderId, DbConnection conexao, DbTransaction tr)
        {
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.Transaction = tr;
            // The delete filters on OrderId alone, so every row of the order in this table is
            // removed, including rows tied to concerns or packages.
            cmd.CommandText = BancoDados.ConverteSql(String.Format("delete from {0} where OrderId = {1}", tabela, MarcadorParametro("OrderId")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            cmd.ExecuteNonQuery();

            // With no items, the order is left with no rows in this table.
            if (itens == null) return;

            foreach (GetPricesRequestTypePart item in itens)
            {
                TypePartWoPrices linha = new TypePartWoPrices();
                linha.InternalId = item.InternalId;
                linha.ExternalId = item.ExternalId;
                linha.Number = item.Number;
                // Description is not copied, so rows written here have a NULL description.
                linha.Quantity = item.Quantity;
                linha.QuantitySpecified = item.QuantitySpecified;
                // Null concern and package ids are stored as ' ', which is exactly the filter
                // LePrecos reads back.
                Grava(tabela, linha, orderId, null, null, null, null, tr);
            }
        }

        /// <summary>
        /// Le os precos que o DMS gravou para os itens do GetPrices; null quando nao ha itens. Preco
        /// zero conta como nao informado, e NotificationId 12 e 15 viram notificacao, como em
        /// PackageDAO.GetPricesPackages.
        /// </summary>
        internal static T[] LePrecos<T>(string tabela, string orderId, string nome) where T : GetPricesResponseTypePart, new()
        {
            List<T> itens = new List<T>();
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = BancoDados.Conexao;
            cmd.CommandText = BancoDados.ConverteSql(String.Format(
                "select Number, InternalId, ExternalId, NetLocalPrice, GrossLocalPrice, Currency, NotificationId " +
                "from {0} where OrderId={1} and ConcernInternalId=' ' and ConcernExternalId=' ' " +
                "and PackageInternalId=' ' and PackageExternalId=' '",
                tabela, MarcadorParametro("OrderId")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());

            IDataReader reader = cmd.ExecuteReader();
            while (reader.Read())
            {
                T item = new T();
                if (!reader.IsDBNull(0))
                    item.Number = reader.GetString(0).Trim();
                if (!reader.IsDBNull(1))
                    item.InternalId = reader.GetString(1).Trim();
                if (!reader.IsDBNull(2))
                    item.ExternalId = reader.GetString(2).Trim();
                // A price of 0 counts as not supplied, so 0 and NULL both leave the element out;
                // for example, a part stored with price 0 gets no NetLocalPrice.
                item.NetLocalPriceSpecified = !reader.IsDBNull(3) && LeDecimal(reader, 3) != 0;
                if (item.NetLocalPriceSpecified)
                    item.NetLocalPrice = LeDecimal(reader, 3);
                item.GrossLocalPriceSpecified = !reader.IsDBNull(4) && LeDecimal(reader, 4) != 0;
                if (item.GrossLocalPriceSpecified)
                    item.GrossLocalPrice = LeDecimal(reader, 4);
                if (!reader.IsDBNull(5))
                    item.Currency = reader.GetString(5).Trim();
                if (!reader.IsDBNull(6))
                {
                    // Any other NotificationId leaves Notification null; the text joins nome and
                    // the item number, for example "Peça A1 sem preço" for id 15.
                    switch (reader.GetInt32(6))
                    {
                        case 12:
                            item.Notification = new TypeNotification();
                            item.Notification.ID = "0012";
                            item.Notification.Text = String.Format("{0} {1} não encontrado", nome, item.Number);
                            break;

                        case 15:
                            item.Notification = new TypeNotification();
                            item.Notification.ID = "0015";
                            item.Notification.Text = String.Format("{0} {1} sem preço", nome, item.Number);
                            break;
                    }
                }
                itens.Add(item);
            }
            reader.Close();

            if (itens.Count == 0)
                return null;
            return itens.ToArray();
        }
    }
}
