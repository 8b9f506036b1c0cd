/*
 * Gives work items the same read, write and price round trip as parts by calling PartDAO's
 * internal methods with the xeWorkItem table, so any change to PartDAO's SQL or column handling
 * applies here too. Price notifications use the label 'Item de trabalho', for example "Item de
 * trabalho W1 não encontrado" for NotificationId 12.
 */
using System.Data.Common;

namespace xentry2.dao
{
    /// <summary>
    /// Itens de trabalho da OS (xeWorkItem), com as mesmas colunas e regras de xePart.
    /// </summary>
    public class WorkItemDAO
    {
        public static TypeWorkItem[] GetWorkItems(string orderId, string concernInternalId, string concernExternalId)
        {
            // Null package ids become ' ', so only the concern's work items outside any package
            // are read.
            return PartDAO.Le<TypeWorkItem>("xeWorkItem", orderId, concernInternalId, concernExternalId, null, null);
        }

        public static TypeWorkItemWoPrices[] GetWorkItemsWoPrices(string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId)
        {
            return PartDAO.Le<TypeWorkItemWoPrices>("xeWorkItem", orderId, concernInternalId, concernExternalId, packageInternalId, packageExternalId);
        }

        public static void Insert(TypeWorkItemWoPrices workItem, string orderId, string concernInternalId, string concernExternalId, string packageInternalId, string packageExternalId, DbTransaction tr)
        {
            PartDAO.Grava("xeWorkItem", workItem, orderId, concernInternalId, concernExternalId, packageInternalId, packageExternalId, tr);
        }

        public static void InsertItemsGetPrices(GetPricesRequestTypeWorkItem[] workItems, string orderId, DbConnection conexao, DbTransaction tr)
        {
            PartDAO.GravaGetPrices("xeWorkItem", workItems, orderId, conexao, tr);
        }

        public static GetPricesResponseTypeWorkItem[] GetPricesWorkItems(string orderId)
        {
            return PartDAO.LePrecos<GetPricesResponseTypeWorkItem>("xeWorkItem", orderId, "Item de trabalho");
        }
    }
}
