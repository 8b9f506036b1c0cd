/*
 * Reads and writes rows of the xePackage table for a service order, turning each row into one of
 * the service-package types and each package object back into a row. The reads build a
 * parameterized select filtered by order id and the two concern ids, then walk the reader column
 * by column in select order. The full, measure and no-price reads also load each package's parts
 * and work items through PartDAO and WorkItemDAO. The writes build a positional "insert into
 * xePackage values (...)" whose value list must follow the table's column order; strings are bound
 * as parameters and other values go in as literals or null. A blank or missing concern id is
 * written and queried as a single space, so rows stored with no concern are found by reads that
 * pass null or empty. Reads and the two Insert overloads use BancoDados.Conexao, while the
 * price-request insert uses the connection and transaction it is given and first clears the
 * order's rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using xentry2.utils;

namespace xentry2.dao
{
    /// <summary>
    /// Holds only static methods and no fields; each call creates its own command from
    /// BancoDados.Fabrica.
    /// </summary>
    public class PackageDAO
    {
        private static string MarcadorParametro(string nome)
        {
            if (BancoDados.Tipo == 'I')
                return "?";
            return "@" + nome;
        }

        /// <summary>
        /// Adds an input string parameter called "@" plus nome, passed through
        /// BancoDados.ConverteSql like the SQL text; a null value is sent as DBNull so the column
        /// gets SQL null.
        /// </summary>
        private static void AdicionaParametro(DbCommand cmd, string nome, string valor)
        {
            DbParameter param = BancoDados.Fabrica.CreateParameter();
            param.Direction = ParameterDirection.Input;
            param.ParameterName = BancoDados.ConverteSql("@" + nome);
            param.DbType = DbType.String;
            if (valor == null)
                param.Value = DBNull.Value;
            else
                param.Value = valor;
            cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Returns every package row for the order and concern, each with its parts and work items
        /// attached; an order with no matching rows gives an empty array, not null. orderId must
        /// not be null because it is trimmed.
        /// </summary>
        public static TypeServicePackage[] GetPackages(string orderId, string concernInternalId, string concernExternalId)
        {
            DbConnection conexao = BancoDados.Conexao;
            List<TypeServicePackage> packages = new List<TypeServicePackage>();

            // Normalizes the concern id the same way the inserts store it: null gives " ", "   "
            // trims to "" and becomes " ", and " A1 " becomes "A1".
            string corInt = concernInternalId != null ? concernInternalId.Trim() : " ";
            if (corInt.Equals("")) corInt = " ";

            // Same normalization for the external concern id, so a package with no concern matches
            // the ' ' literal the inserts write.
            string corExt = concernExternalId != null ? concernExternalId.Trim() : " ";
            if (corExt.Equals("")) corExt = " ";

            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            // The three placeholders are formatted into the text in the same order as the three
            // AdicionaParametro calls below, which keeps "?" binding correct.
            cmd.CommandText =
                BancoDados.ConverteSql(String.Format("select " +
                                                        "Number, " +
                                                        "InternalId, " +
                                                        "ExternalId, " +
                                                        "PosNo, " +
                                                        "EditType, " +
                                                        "DmsStatus, " +
                                                        "Description, " +
                                                        "Origin, " +
                                                        "NetLocalPrice, " +
                                                        "GrossLocalPrice, " +
                                                        "Currency, " +
                                                        "InvoiceCode, " +
                                                        "Value, " +
                                                        "Unit " +
                                                        "from xePackage where OrderId={0} " +
                                                        "and ConcernInternalId={1} " +
                                                        "and ConcernExternalId={2}",
                                                        MarcadorParametro("OrderId"),
                                                        MarcadorParametro("ConcernInternalId"),
                                                        MarcadorParametro("ConcernExternalId")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            AdicionaParametro(cmd, "ConcernInternalId", corInt);
            AdicionaParametro(cmd, "ConcernExternalId", corExt);

            IDataReader pkgReader = cmd.ExecuteReader();
            while (pkgReader.Read())
            {
                // The column index follows the select list one step at a time; adding, removing or
                // reordering a selected column needs the same change in this walk.
                int column = 0;
                TypeServicePackage package = new TypeServicePackage();

                if (!pkgReader.IsDBNull(column))
                    package.Number = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.InternalId = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.ExternalId = pkgReader.GetString(column).Trim();
                column++;
                // PosNo and its Specified flag are only set when the column is not null, so a null
                // position leaves the flag as created.
                if (!pkgReader.IsDBNull(column))
                {
                    package.PosNo = pkgReader.GetInt32(column);
                    package.PosNoSpecified = true;
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                {
                    string editType = pkgReader.GetString(column).Trim();
                    // Known edit types are matched ignoring case, so "LOCK" or "lock " (after
                    // Trim) both give Lock. Any other text goes to Enum.Parse with its original
                    // case, which throws if it is not an EditTypeEnum member name.
                    switch (editType.ToLower())
                    {
                        case "lock":
                            package.EditType = EditTypeEnum.Lock;
                            break;
                        case "edit":
                            package.EditType = EditTypeEnum.Edit;
                            break;
                        case "delete":
                            package.EditType = EditTypeEnum.Delete;
                            break;
                        default:
                            package.EditType = (EditTypeEnum)Enum.Parse(typeof(EditTypeEnum), editType);
                            break;
                    }

                    package.EditTypeSpecified = true;
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.DmsStatus = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.Description = pkgReader.GetString(column).Trim();
                column++;
                // Origin is parsed by member name with Enum.Parse, which is case-sensitive here;
                // text that names no OriginEnum member throws and stops the whole read.
                if (!pkgReader.IsDBNull(column))
                {
                    package.Origin = (OriginEnum)Enum.Parse(
                        typeof(OriginEnum),
                        pkgReader.GetString(column));
                    package.OriginSpecified = true;
                }
                // The Specified flag is taken from the null check before any parse, so a null
                // price leaves the flag off and the price field untouched.
                column++;
                package.NetLocalPriceSpecified = !pkgReader.IsDBNull(column);
                if (package.NetLocalPriceSpecified)
                {
                    // Database 'I' returns the price as text with a dot separator. The dot becomes
                    // a comma before Decimal.Parse, which reads it with the pt-BR culture whatever
                    // the process culture is. For example, "12.50" becomes "12,50", read as 12.5.
                    if (BancoDados.Tipo == 'I')
                        package.NetLocalPrice = System.Decimal.Parse(pkgReader.GetString(column).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));

                    else
                        package.NetLocalPrice = pkgReader.GetDecimal(column);
                }
                column++;
                package.GrossLocalPriceSpecified = !pkgReader.IsDBNull(column);
                if (package.GrossLocalPriceSpecified)
                {
                    // Gross price is converted from text exactly as the net price above when
                    // BancoDados.Tipo is 'I'.
                    if (BancoDados.Tipo == 'I')
                        package.GrossLocalPrice = System.Decimal.Parse(pkgReader.GetString(column).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));

                    else
                        package.GrossLocalPrice = pkgReader.GetDecimal(column);
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.Currency = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.InvoiceCode = pkgReader.GetString(column).Trim();
                // Parts and work items are looked up with the caller's concern ids as received,
                // not the space-normalized copies, plus this row's InternalId and ExternalId,
                // which stay null when those columns were null.
                column++;

                package.Part = PartDAO.GetPartsWoPrices(orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId);

                package.WorkItem = WorkItemDAO.GetWorkItemsWoPrices(orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId);

                packages.Add(package);
            }

            // The reader is closed only after all rows, including the nested part and work-item
            // lookups, have been read.
            pkgReader.Close();

            return packages.ToArray();
        }

        /// <summary>
        /// Each row read replaces the previous result, so the method returns the package from the
        /// last row read, or null when no row matches. Parts and work items are looked up with
        /// Number in the package internal-id slot, matching the measure Insert, which writes ' ' as
        /// internal id and passes Number to PartDAO.Insert and WorkItemDAO.Insert.
        /// </summary>
        public static TypeServiceMeasureServiceMeasurePackage GetMeasurePackages(
            string orderId,
            string concernInternalId,
            string concernExternalId)
        {
            DbConnection conexao = BancoDados.Conexao;
            // Stays null unless the select returns at least one row.
            TypeServiceMeasureServiceMeasurePackage package = null;

            string corInt = concernInternalId != null ? concernInternalId.Trim() : " ";
            if (corInt.Equals("")) corInt = " ";

            string corExt = concernExternalId != null ? concernExternalId.Trim() : " ";
            if (corExt.Equals("")) corExt = " ";

            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.CommandText =
                BancoDados.ConverteSql(String.Format("select " +
                                                        "Number, " +
                                                        "ExternalId, " +
                                                        "Description " +
                                                        "from xePackage where OrderId={0} " +
                                                        "and ConcernInternalId={1} " +
                                                        "and ConcernExternalId={2}",
                                                        MarcadorParametro("OrderId"),
                                                        MarcadorParametro("ConcernInternalId"),
                                                        MarcadorParametro("ConcernExternalId")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            AdicionaParametro(cmd, "ConcernInternalId", corInt);
            AdicionaParametro(cmd, "ConcernExternalId", corExt);
            IDataReader pkgReader = cmd.ExecuteReader();
            while (pkgReader.Read())
            {
                // A fresh object per row; fields whose column is null stay at their defaults.
                int column = 0;
                package = new TypeServiceMeasureServiceMeasurePackage();

                if (!pkgReader.IsDBNull(column))
                    package.Number = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.ExternalId = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.Description = pkgReader.GetString(column).Trim();
                // Number, not InternalId, is the key for the children here, as the measure Insert
                // stores them that way.
                column++;

                package.Part = PartDAO.GetPartsWoPrices(orderId, concernInternalId, concernExternalId, package.Number, package.ExternalId);

                package.WorkItem = WorkItemDAO.GetWorkItemsWoPrices(orderId, concernInternalId, concernExternalId, package.Number, package.ExternalId);
            }

            pkgReader.Close();

            // Returns only the last package built; earlier rows have already had their children
            // loaded but are not returned.
            return package;
        }

        /// <summary>
        /// Reads only rows whose concern ids are the ' ' literal, which are the rows
        /// InsertPackageGetPrices writes, and returns them as GetPricesResponseTypeServicePackage
        /// objects typed as object. No matching rows gives null rather than an empty array.
        /// </summary>
        public static object[] GetPricesPackages(string orderId)
        {
            List<object> packages = new List<object>();
            DbConnection conexao = BancoDados.Conexao;
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.CommandText =
                BancoDados.ConverteSql(String.Format("select " +
                                                        "Number, " +
                                                        "InternalId, " +
                                                        "ExternalId, " +
                                                        "NetLocalPrice, " +
                                                        "GrossLocalPrice, " +
                                                        "Currency, " +
                                                        "NotificationId " +
                                                        "from xePackage where OrderId={0} " +
                                                        "and ConcernInternalId=' ' " +
                                                        "and ConcernExternalId=' '", MarcadorParametro("OrderId")));
            // The order id is trimmed, as the insert methods store it.
            AdicionaParametro(cmd, "OrderId", orderId.Trim());

            IDataReader pkgReader = cmd.ExecuteReader();
            while (pkgReader.Read())
            {
                int column = 0;
                GetPricesResponseTypeServicePackage package = new GetPricesResponseTypeServicePackage();

                // A row with a null Number ends the read with an exception whose message carries
                // the XE:0012 code; no partial result is returned.
                if (!pkgReader.IsDBNull(column))
                    package.Number = pkgReader.GetString(column).Trim();
                else
                    throw new System.Exception("XE:0012:Service package # is unknown");
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.InternalId = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.ExternalId = pkgReader.GetString(column).Trim();
                column++;

                package.NetLocalPriceSpecified = !pkgReader.IsDBNull(column);
                if (package.NetLocalPriceSpecified)
                {
                    if (BancoDados.Tipo == 'I')
                        package.NetLocalPrice = System.Decimal.Parse(pkgReader.GetString(column).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));

                    else
                        package.NetLocalPrice = pkgReader.GetDecimal(column);

                    // A zero price counts as no price: the flag is cleared while NetLocalPrice
                    // keeps 0, so "0.00" read from the database is reported as not specified.
                    if (package.NetLocalPrice == 0)
                    {
                        package.NetLocalPriceSpecified = false;

                    }
                }
                column++;

                package.GrossLocalPriceSpecified = !pkgReader.IsDBNull(column);
                if (package.GrossLocalPriceSpecified)
                {
                    if (BancoDados.Tipo == 'I')
                        package.GrossLocalPrice = System.Decimal.Parse(pkgReader.GetString(column).Replace('.', ','), CultureInfo.GetCultureInfo("pt-BR"));

                    else
                        package.GrossLocalPrice = pkgReader.GetDecimal(column);

                    // Same rule for the gross price: 0 clears GrossLocalPriceSpecified.
                    if (package.GrossLocalPrice == 0)
                    {
                        package.GrossLocalPriceSpecified = false;

                    }
                }
                column++;

                if (!pkgReader.IsDBNull(column))
                    package.Currency = pkgReader.GetString(column).Trim();
                column++;
                // NotificationId is read as an integer. 12 gives a notification with ID "0012" and
                // 15 gives ID "0015", each with a text that names the package Number; any other
                // value leaves Notification as created.
                if (!pkgReader.IsDBNull(column))
                {
                    switch (pkgReader.GetInt32(column))
                    {
                        case 12:
                            package.Notification = new TypeNotification();
                            package.Notification.ID = "0012";
                            package.Notification.Text = String.Format("Pacote {0} não encontrado", package.Number);
                            break;

                        case 15:
                            package.Notification = new TypeNotification();
                            package.Notification.ID = "0015";
                            package.Notification.Text = String.Format("Pacote {0} sem preço", package.Number);
                            break;
                    }
                }

                packages.Add(package);
            }

            pkgReader.Close();
            // Callers must handle null here, since an empty result is not turned into an empty
            // array.
            if (packages.Count == 0)
                return null;
            else
                return packages.ToArray();
        }

        /// <summary>
        /// Works like GetPackages but selects no price, currency, value or unit columns, and throws
        /// on a null Number as GetPricesPackages does. An order with no matching rows gives an
        /// empty array.
        /// </summary>
        public static TypeServicePackageWoPrices[] GetPackagesWoPrices(string orderId, string concernInternalId, string concernExternalId)
        {
            DbConnection conexao = BancoDados.Conexao;
            List<TypeServicePackageWoPrices> packages = new List<TypeServicePackageWoPrices>();

            string corInt = concernInternalId != null ? concernInternalId.Trim() : " ";
            if (corInt.Equals("")) corInt = " ";

            string corExt = concernExternalId != null ? concernExternalId.Trim() : " ";
            if (corExt.Equals("")) corExt = " ";

            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.CommandText =
                BancoDados.ConverteSql(String.Format("select " +
                                                        "Number, " +
                                                        "InternalId, " +
                                                        "ExternalId, " +
                                                        "PosNo, " +
                                                        "EditType, " +
                                                        "DmsStatus, " +
                                                        "Description, " +
                                                        "Origin, " +
                                                        "InvoiceCode " +
                                                        "from xePackage where OrderId={0} " +
                                                        "and ConcernInternalId={1} " +
                                                        "and ConcernExternalId={2}",
                                                        MarcadorParametro("OrderId"),
                                                        MarcadorParametro("ConcernInternalId"),
                                                        MarcadorParametro("ConcernExternalId")));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            AdicionaParametro(cmd, "ConcernInternalId", corInt);
            AdicionaParametro(cmd, "ConcernExternalId", corExt);

            IDataReader pkgReader = cmd.ExecuteReader();
            while (pkgReader.Read())
            {
                int column = 0;
                TypeServicePackageWoPrices package = new TypeServicePackageWoPrices();

                // A null Number aborts the whole read with the XE:0012 message.
                if (!pkgReader.IsDBNull(column))
                    package.Number = pkgReader.GetString(column).Trim();
                else
                    throw new System.Exception("XE:0012:Service package # is unknown");
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.InternalId = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.ExternalId = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                {
                    package.PosNo = pkgReader.GetInt32(column);
                    package.PosNoSpecified = true;
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                {
                    string editType = pkgReader.GetString(column).Trim();
                    // Edit types follow the same rules as in GetPackages: the three known names
                    // are matched ignoring case, anything else must be an exact EditTypeEnum
                    // member name.
                    switch (editType.ToLower())
                    {
                        case "lock":
                            package.EditType = EditTypeEnum.Lock;
                            break;
                        case "edit":
                            package.EditType = EditTypeEnum.Edit;
                            break;
                        case "delete":
                            package.EditType = EditTypeEnum.Delete;
                            break;
                        default:
                            package.EditType = (EditTypeEnum)Enum.Parse(typeof(EditTypeEnum), editType);
                            break;
                    }
                    package.EditTypeSpecified = true;
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.DmsStatus = pkgReader.GetString(column).Trim();
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.Description = pkgReader.GetString(column).Trim();
                column++;
                // Origin text must name an OriginEnum member or Enum.Parse throws.
                if (!pkgReader.IsDBNull(column))
                {
                    package.Origin = (OriginEnum)Enum.Parse(
                        typeof(OriginEnum),
                        pkgReader.GetString(column));
                    package.OriginSpecified = true;
                }
                column++;
                if (!pkgReader.IsDBNull(column))
                    package.InvoiceCode = pkgReader.GetString(column).Trim();
                // Children are keyed by the caller's raw concern ids and this row's InternalId and
                // ExternalId, as in GetPackages.
                column++;

                package.Part = PartDAO.GetPartsWoPrices(orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId);

                package.WorkItem = WorkItemDAO.GetWorkItemsWoPrices(orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId);

                packages.Add(package);
            }

            pkgReader.Close();

            // Empty array when the order has no matching packages.
            return packages.ToArray();
        }

        /// <summary>
        /// Replaces the order's package rows inside the caller's transaction: every xePackage row
        /// for the order is deleted, whatever its concern ids, then each request package is
        /// inserted. Commit or rollback is left to the caller that owns conexao and tr.
        /// </summary>
        public static void InsertPackagesGetPrices(GetPricesRequestTypeServicePackage[] packages, string orderId, DbConnection conexao, DbTransaction tr)
        {
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.Transaction = tr;
            // The parameter is added before CommandText is set; the text and the parameter list
            // are only combined when the command runs.
            string comando = string.Format("delete from xePackage where OrderId = {0}", MarcadorParametro("OrderId"));
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            cmd.CommandText = BancoDados.ConverteSql(comando);
            // The delete runs before the null check, so a null packages array still clears the
            // order's rows.
            cmd.ExecuteNonQuery();
            
            if (packages == null) return;

            foreach (GetPricesRequestTypeServicePackage package in packages)
            {
                // Each package gets its own insert command on the same connection and transaction.
                InsertPackageGetPrices(package, orderId, conexao, tr);
            }
        }

        /// <summary>
        /// Writes one request package with both concern ids as ' ', which is what GetPricesPackages
        /// filters on. Only the ids, Number and InvoiceCode get values; every other column is null.
        /// Each placeholder is appended together with its AdicionaParametro call so "?" positions
        /// and parameter order stay aligned.
        /// </summary>
        private static void InsertPackageGetPrices(GetPricesRequestTypeServicePackage package, string orderId, DbConnection conexao, DbTransaction tr)
        {
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.Transaction = tr;

            string comando = "insert into xePackage values (" + MarcadorParametro("OrderId");
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            comando += ", ' '";       // Concern InternalId
            comando += ", ' '";       // Concern ExternalId
            // A null or blank InternalId is stored as the ' ' literal, not SQL null, so "  " and
            // null both store ' '.
            if (package.InternalId == null || package.InternalId.Trim().Equals(""))
                comando += ", ' '";
            else
            {
                comando += ", " + MarcadorParametro("InternalId");
                AdicionaParametro(cmd, "InternalId", package.InternalId.Trim());
            }
            if (package.ExternalId == null || package.ExternalId.Trim().Equals(""))
                comando += ", ' '";
            else
            {
                comando += ", " + MarcadorParametro("ExternalId");
                AdicionaParametro(cmd, "ExternalId", package.ExternalId.Trim());
            }

            // Number is bound as given, without Trim; only null becomes SQL null.
            if (package.Number == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("Number");
                AdicionaParametro(cmd, "Number", package.Number);
            }

            // The nulls below fill the columns a price request does not carry, in table order; the
            // count must stay equal to the table's columns.
            comando += ", null";   // PosNo

            comando += ", null";   // EditType

            comando += ", null";   // DmsStatus
            
            comando += ", null";   // Description



            comando += ", null";   // Origin

            comando += ", null";   // NetCentralPrice

            comando += ", null";   // GrossCentralPrice

            comando += ", null";   // Currency

            // InvoiceCode is trimmed before binding; null writes SQL null.
            if (package.InvoiceCode == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("InvoiceCode");
                AdicionaParametro(cmd, "InvoiceCode", package.InvoiceCode.Trim());
            }

            comando += ", null";   // Value

            comando += ", null";   // Unit

            comando += ", null";   // NotificationId

            // When BancoDados.Tipo is 'I' the value list gets one more trailing null, as an insert
            // with no column list must supply a value for every column of that table in order.
            if (BancoDados.Tipo == 'I')
            {
                comando += ", null";
                comando += ")";
            }
            else
                comando += ")";

            // The finished text goes through BancoDados.ConverteSql before running, as in the
            // selects.
            cmd.CommandText = BancoDados.ConverteSql(comando);
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Inserts one package with its edit, origin and net price data into the shared BancoDados
        /// connection under the caller's transaction tr, then inserts its parts and work items
        /// under the same transaction, keyed by the package's InternalId and ExternalId as
        /// GetPackages looks them up.
        /// </summary>
        public static void Insert(TypeServicePackageCentralPrice package, string orderId, string concernInternalId, string concernExternalId, DbTransaction tr)
        {
            DbConnection conexao = BancoDados.Conexao;
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.Transaction = tr;

            string comando = "insert into xePackage values (" + MarcadorParametro("OrderId");
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            // Null or blank concern ids are stored as ' ', matching the " " the read methods
            // substitute.
            if (concernInternalId == null || concernInternalId.Trim().Equals(""))
                comando += ", ' '";       // Concern InternalId
            else
            {
                comando += ", " + MarcadorParametro("ConcernInternalId");
                AdicionaParametro(cmd, "ConcernInternalId", concernInternalId.Trim());
            }
            if (concernExternalId == null || concernExternalId.Trim().Equals(""))
                comando += ", ' '";       // Concern ExternalId
            else
            {
                comando += ", " + MarcadorParametro("ConcernExternalId");
                AdicionaParametro(cmd, "ConcernExternalId", concernExternalId.Trim());
            }
            // Blank package ids are stored as ' ' rather than null.
            if (package.InternalId == null || package.InternalId.Trim().Equals(""))
                comando += ", ' '";
            else
            {
                comando += ", " + MarcadorParametro("InternalId");
                AdicionaParametro(cmd, "InternalId", package.InternalId.Trim());
            }
            if (package.ExternalId == null || package.ExternalId.Trim().Equals(""))
                comando += ", ' '";
            else
            {
                comando += ", " + MarcadorParametro("ExternalId");
                AdicionaParametro(cmd, "ExternalId", package.ExternalId.Trim());
            }

            if (package.Number == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("Number");
                AdicionaParametro(cmd, "Number", package.Number);
            }

            // PosNo is always written as a numeric literal from ToString, whether or not
            // PosNoSpecified is set; 3 writes ", 3".
            comando += ", " + package.PosNo.ToString();

            // The enum member name is written quoted, so Lock writes 'Lock', which GetPackages
            // reads back through its case-insensitive match.
            if (!package.EditTypeSpecified)
                comando += ", null";
            else
                comando += ", '" + package.EditType.ToString() + "'";

            // DmsStatus is trimmed and bound; null writes SQL null.
            if (package.DmsStatus == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("DmsStatus");
                AdicionaParametro(cmd, "DmsStatus", package.DmsStatus.Trim());
            }

            // The Description placeholder is written directly and its parameter is created right
            // after, keeping it at this position in the "?" order.
            if (BancoDados.Tipo == 'I')
                comando += ", ?";
            else
                comando += ", @Description";

            // Builds the Description parameter inline with the same steps AdicionaParametro uses;
            // the description is bound untrimmed and null becomes DBNull.
            DbParameter param;
            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = ParameterDirection.Input;
            param.ParameterName =
                BancoDados.ConverteSql(
                "@Description");
            param.DbType = DbType.String;
            cmd.Parameters.Add(param);
            if (package.Description == null)
                param.Value = DBNull.Value;
            else
                param.Value = package.Description;

            // Origin is written as its quoted member name, the form GetPackages passes to
            // Enum.Parse.
            if (!package.OriginSpecified)
                comando += ", null";
            else
                comando += ", '" + package.Origin.ToString() + "'";

            // The price is written as a literal: ToString uses the current culture, then any comma
            // becomes a dot, so 1234.5 under a comma-decimal culture gives "1234,5" and then
            // "1234.5".
            if (!package.NetCentralPriceSpecified)
                comando += ", null";
            else
                comando += ", " + package.NetCentralPrice.ToString().Replace(",", ".");

            comando += ", null";   // GrossCentralPrice

            comando += ", null";   // Currency

            // InvoiceCode is trimmed before binding; null writes SQL null.
            if (package.InvoiceCode == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("InvoiceCode");
                AdicionaParametro(cmd, "InvoiceCode", package.InvoiceCode.Trim());
            }

            comando += ", null";   // Value

            comando += ", null";   // Unit
            
            comando += ", null";   // NotificationId

            // Same extra trailing null for BancoDados.Tipo 'I' as in the price-request insert.
            if (BancoDados.Tipo == 'I')
            {
                comando += ", null";
                comando += ")";
            }
            else
                comando += ")";

            cmd.CommandText = BancoDados.ConverteSql(comando);

            cmd.ExecuteNonQuery();

            // Children are inserted only after the package row, passing the package ids as held on
            // the object.
            if (package.Part != null)
                foreach (TypePartWoPrices part in package.Part)
                {
                    PartDAO.Insert(part, orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId, tr);
                }

            if (package.WorkItem != null)
                foreach (TypeWorkItemWoPrices workItem in package.WorkItem)
                {
                    WorkItemDAO.Insert(workItem, orderId, concernInternalId, concernExternalId, package.InternalId, package.ExternalId, tr);
                }
        }

        /// <summary>
        /// Inserts one measure package: the package internal id is always ' ', no edit, origin,
        /// price or invoice data is stored, and Value and Unit are filled. Parts and work items are
        /// then inserted with Number in the internal-id slot, which is the key GetMeasurePackages
        /// uses to read them back.
        /// </summary>
        public static void Insert(TypeServiceMeasureServiceMeasurePackage package, string orderId, string concernInternalId, string concernExternalId, DbTransaction tr)
        {
            DbConnection conexao = BancoDados.Conexao;
            DbCommand cmd = BancoDados.Fabrica.CreateCommand();
            cmd.Connection = conexao;
            cmd.Transaction = tr;

            string comando = "insert into xePackage values (" + MarcadorParametro("OrderId");
            AdicionaParametro(cmd, "OrderId", orderId.Trim());
            if (concernInternalId == null || concernInternalId.Trim().Equals(""))
                comando += ", ' '";       // Concern InternalId
            else
            {
                comando += ", " + MarcadorParametro("ConcernInternalId");
                AdicionaParametro(cmd, "ConcernInternalId", concernInternalId.Trim());
            }
            if (concernExternalId == null || concernExternalId.Trim().Equals(""))
                comando += ", ' '";       // Concern ExternalId
            else
            {
                comando += ", " + MarcadorParametro("ConcernExternalId");
                AdicionaParametro(cmd, "ConcernExternalId", concernExternalId.Trim());
            }
            // The package internal-id column always gets ' ' for measure packages; Number stands
            // in that role for the children.
            comando += ", ' '";           // package internal id
            if (package.ExternalId == null || package.ExternalId.Trim().Equals(""))
                comando += ", ' '";
            else
            {
                comando += ", " + MarcadorParametro("ExternalId");
                AdicionaParametro(cmd, "ExternalId", package.ExternalId.Trim());
            }

            if (package.Number == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("Number");
                AdicionaParametro(cmd, "Number", package.Number);
            }
            comando += ", null";   // Position number

            comando += ", null";   // Edit type

            comando += ", null";   // DMS status

            // The Description placeholder is appended here so its parameter, added just below,
            // keeps its place in the "?" order.
            if (BancoDados.Tipo == 'I')
                comando += ", ?";
            else
                comando += ", @Description";

            // Description is bound untrimmed and a null description becomes DBNull.
            DbParameter param;
            param = BancoDados.Fabrica.CreateParameter();
            param.Direction = ParameterDirection.Input;
            param.ParameterName =
                BancoDados.ConverteSql(
                "Description");
            param.DbType = DbType.String;
            cmd.Parameters.Add(param);
            if (package.Description == null)
                param.Value = DBNull.Value;
            else
                param.Value = package.Description;

            comando += ", null";   // Origin

            comando += ", null";   // Net Central Price

            comando += ", null";   // Gross Central Price

            comando += ", null";   // Currency
            
            comando += ", null";   // Invoice code

            // Value goes in as a literal with commas turned into dots, so 2.5 formatted as "2,5"
            // is written as 2.5.
            if (!package.ValueSpecified)
                comando += ", null";
            else
                comando += ", " + package.Value.ToString().Replace(",", ".");
            // Unit is trimmed and bound; null writes SQL null.
            if (package.Unit == null)
                comando += ", null";
            else
            {
                comando += ", " + MarcadorParametro("Unit");
                AdicionaParametro(cmd, "Unit", package.Unit.Trim());
            }

            comando += ", null";   // NotificationId

            // One more trailing null when BancoDados.Tipo is 'I', so the value count matches that
            // table.
            if (BancoDados.Tipo == 'I')
            {
                comando += ", null";
                comando += ")";
            }
            else
                comando += ")";

            cmd.CommandText = BancoDados.ConverteSql(comando);

            cmd.ExecuteNonQuery();

            // Children of a measure package are keyed by its Number and ExternalId inside the same
            // transaction.
            if (package.Part != null)
                foreach (TypePartWoPrices part in package.Part)
                {
                    PartDAO.Insert(part, orderId, concernInternalId, concernExternalId, package.Number, package.ExternalId, tr);
                }

            if (package.WorkItem != null)
                foreach (TypeWorkItemWoPrices workItem in package.WorkItem)
                {
                    WorkItemDAO.Insert(workItem, orderId, concernInternalId, concernExternalId, package.Number, package.ExternalId, tr);
                }
        }
    }
}
