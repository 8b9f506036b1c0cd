/*
 * Loads the customer concerns of one order from xeCustomerConcern, left-joined to xeDefectKey for
 * the defect description, and maps each row into one of three request item types; Insert writes a
 * received concern back into the same table. Each read method walks its reader with a running
 * column index and, for every row, calls PartDAO, WorkItemDAO and PackageDAO for that concern's
 * parts, work items and packages while the outer reader is still open. Insert runs on the caller's
 * transaction and writes the concern row before its children. Markers and parameters come from
 * Marcador and AddParameter, which switch to positional "?" markers when BancoDados.Tipo is 'I',
 * so parameters must be added in the order their markers appear in the SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.IO;

using xentry2.utils;

namespace xentry2.dao
{

  public class CustomerConcernDAO
  {

    /// <summary>
    /// Builds InitJob concern items for orderId; an order with no rows yields an empty array, and a
    /// null orderId is bound as an empty string rather than DBNull.
    /// </summary>
    public static InitJobRequestTypeJobCustomerConcern[] GetCustomerConcerns(string orderId, StreamWriter log)
    {
      DbConnection c = BancoDados.Conexao;
      List<InitJobRequestTypeJobCustomerConcern> list = new List<InitJobRequestTypeJobCustomerConcern>();

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;

      // The select order fixes the reader indexes below: 0 ExternalId, 1 Title, 2 Classification,
      // 3 DefectKeyCode, 4 DefectTypeDescription, 5 CustomerStatement.
      cmd.CommandText = BancoDados.ConverteSql(
        string.Format(
          "select " +
          "  a.ExternalId, " +
          "  a.Title, " +
          "  a.Classification, " +
          "  b.DefectKeyCode, " +
          "  b.DefectTypeDescription, " +
          "  a.CustomerStatement " +
          "from xeCustomerConcern a left outer join xeDefectKey b " +
          "  on b.DefectKeyCode = a.DefectKeyCode " +
          "where a.orderId = {0}", 
          Marcador("@orderId")));
      AddParameter(cmd, "@orderId", orderId ?? "");

      DbDataReader rs = cmd.ExecuteReader();
      while (rs.Read())
      {
        int idx = 0;
        InitJobRequestTypeJobCustomerConcern concern = new InitJobRequestTypeJobCustomerConcern();

        // Text columns are trimmed, except the customer statement further down.
        if (!rs.IsDBNull(idx)) concern.ExternalId = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Title = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Classification = rs.GetString(idx).Trim();

        idx++;

        // The code is read from b, the joined xeDefectKey row, so a concern whose DefectKeyCode
        // has no match in xeDefectKey gets no DefectKey at all.
        if (!rs.IsDBNull(idx))
        {
          concern.DefectKey = new TypeDefectKey();
          concern.DefectKey.Code = rs.GetString(idx).Trim();
          concern.DefectKey.DefectTypeDescription = rs.GetString(idx + 1).Trim();
        }

        // Skips both the code and description columns, moving idx from 3 to 5, the
        // CustomerStatement column.
        idx = idx + 2;

        if (!rs.IsDBNull(idx))
        {
          concern.CustomerStatement = new TypeCustomerStatement();
          // The note is kept untrimmed, so its leading and trailing whitespace is preserved.
          concern.CustomerStatement.Note = rs.GetString(idx);
        }

        idx++;          
        // Children are looked up by order and ExternalId only; null is passed in place of the
        // internal id.
        concern.Part = PartDAO.GetParts(orderId, null, concern.ExternalId);
        concern.WorkItem = WorkItemDAO.GetWorkItems(orderId, null, concern.ExternalId);
        concern.ServicePackage = PackageDAO.GetPackages(orderId, null, concern.ExternalId);

        list.Add(concern);
      }
      rs.Close();

      return list.ToArray();
    }

    /// <summary>
    /// Same join as GetCustomerConcerns but with InternalId as column 0, shifting the rest by one,
    /// and with the key code read from a, so a concern keeps its DefectKeyCode even when
    /// xeDefectKey has no matching row.
    /// </summary>
    public static TransferJobToAsmRequestTypeJobCustomerConcern[] GetCustomerConcernsToAsm(string orderId)
    {
      List<TransferJobToAsmRequestTypeJobCustomerConcern> list = new List<TransferJobToAsmRequestTypeJobCustomerConcern>();

      DbConnection c = BancoDados.Conexao;

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;

      cmd.CommandText = BancoDados.ConverteSql(
        string.Format(
          "select " +
          "  a.InternalId, " +
          "  a.ExternalId, " +
          "  a.Title, " +
          "  a.Classification, " +
          "  a.DefectKeyCode, " +
          "  b.DefectTypeDescription, " +
          "  a.CustomerStatement " +
          "from xeCustomerConcern a left outer join xeDefectKey b " +
          "  on b.DefectKeyCode = a.DefectKeyCode " +
          "where a.orderId = {0}", 
          Marcador("@orderId")));
      AddParameter(cmd, "@orderId", orderId ?? "");

      DbDataReader rs = cmd.ExecuteReader();
      while (rs.Read())
      {
        int idx = 0;
        TransferJobToAsmRequestTypeJobCustomerConcern concern = new TransferJobToAsmRequestTypeJobCustomerConcern();

        if (!rs.IsDBNull(idx)) concern.InternalId = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.ExternalId = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Title = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Classification = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx))
        {
          concern.DefectKey = new TypeDefectKey();
          concern.DefectKey.Code = rs.GetString(idx).Trim();
          // The description may be null here because the code comes from a rather than from the
          // joined row.
          if (!rs.IsDBNull(idx + 1)) concern.DefectKey.DefectTypeDescription = rs.GetString(idx + 1).Trim();
        }

        idx = idx + 2;

        // CustomerStatement is always created: with a NULL statement the note falls back to Title,
        // and stays null if Title was NULL as well.
        if (!rs.IsDBNull(idx))
        {
          concern.CustomerStatement = new TypeCustomerStatement();
          concern.CustomerStatement.Note = rs.GetString(idx);
        }
        else
        {
          concern.CustomerStatement = new TypeCustomerStatement();
          concern.CustomerStatement.Note = concern.Title;
        }

        idx++;

        // Children are matched by order plus both ids read from this row.
        concern.Part = PartDAO.GetParts(orderId, concern.InternalId, concern.ExternalId);
        concern.WorkItem = WorkItemDAO.GetWorkItems(orderId, concern.InternalId, concern.ExternalId);
        concern.ServicePackage = PackageDAO.GetPackages(orderId, concern.InternalId, concern.ExternalId);

        list.Add(concern);
      }
      rs.Close();

      return list.ToArray();
    }

    /// <summary>
    /// Same query and row mapping as GetCustomerConcernsToAsm; only the child lookups differ, using
    /// the WoPrices calls, with two extra null arguments for parts and work items.
    /// </summary>
    public static FinishOrderRequestTypeJobCustomerConcern[] GetCustomerConcernsFinish(string orderId)
    {
      DbConnection c = BancoDados.Conexao;
      List<FinishOrderRequestTypeJobCustomerConcern> list = new List<FinishOrderRequestTypeJobCustomerConcern>();

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;

      cmd.CommandText = BancoDados.ConverteSql(
        string.Format(
          "select " +
          "  a.InternalId, " +
          "  a.ExternalId, " +
          "  a.Title, " +
          "  a.Classification, " +
          "  a.DefectKeyCode, " +
          "  b.DefectTypeDescription, " +
          "  a.CustomerStatement " +
          "from xeCustomerConcern a left outer join xeDefectKey b " +
          "  on b.DefectKeyCode = a.DefectKeyCode " +
          "where a.orderId = {0}",
          Marcador("@orderId")));
      AddParameter(cmd, "@orderId", orderId ?? "");

      DbDataReader rs = cmd.ExecuteReader();
      while (rs.Read())
      {
        int idx = 0;
        FinishOrderRequestTypeJobCustomerConcern concern = new FinishOrderRequestTypeJobCustomerConcern();

        if (!rs.IsDBNull(idx)) concern.InternalId = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.ExternalId = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Title = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx)) concern.Classification = rs.GetString(idx).Trim();

        idx++;

        if (!rs.IsDBNull(idx))
        {
          concern.DefectKey = new TypeDefectKey();
          concern.DefectKey.Code = rs.GetString(idx).Trim();
          if (!rs.IsDBNull(idx + 1)) concern.DefectKey.DefectTypeDescription = rs.GetString(idx + 1).Trim();
        }

        idx = idx + 2;

        if (!rs.IsDBNull(idx))
        {
          concern.CustomerStatement = new TypeCustomerStatement();
          concern.CustomerStatement.Note = rs.GetString(idx);
        }
        else
        {
          concern.CustomerStatement = new TypeCustomerStatement();
          concern.CustomerStatement.Note = concern.Title;
        }

        idx++;

        // These calls run before rs.Close, while the concern reader is still open on the shared
        // connection.
        concern.Part = PartDAO.GetPartsWoPrices(orderId, concern.InternalId, concern.ExternalId, null, null);
        concern.WorkItem = WorkItemDAO.GetWorkItemsWoPrices(orderId, concern.InternalId, concern.ExternalId, null, null);
        concern.ServicePackage = PackageDAO.GetPackagesWoPrices(orderId, concern.InternalId, concern.ExternalId);

        list.Add(concern);
      }
      rs.Close();

      return list.ToArray();
    }

    /// <summary>
    /// Writes one concern and then its parts, work items and packages, all on tr; committing or
    /// rolling back is left to the caller. orderId must not be null here, unlike in the read
    /// methods, because it is trimmed.
    /// </summary>
    public static void Insert(TransferJobToDmsRequestTypeJobCustomerConcern concern, string orderId, DbTransaction tr)
    {
      DbConnection c = BancoDados.Conexao;

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;
      cmd.Transaction = tr;

      // The insert has no column list, so the seven values bind to the table's columns in their
      // declared order and this sequence must match it.
      string sql = "" +
        "insert into xeCustomerConcern values (" +
        Marcador("@orderId");

      sql = sql + ", " + Marcador("@internalId");

      sql = sql + ", " + Marcador("@externalId");

      // Title and note are written with literal markers instead of Marcador. This gives the same
      // result, but keeps the positional order tied to parTitle and parNote.
      if (BancoDados.Tipo == 'I')
        sql = sql + ", ?";
      else
        sql = sql + ", @title";

      sql = sql + ", " + Marcador("@classification");

      sql = sql + ", " + Marcador("@defectKey");

      if (BancoDados.Tipo == 'I')
        sql = sql + ", ?";
      else
        sql = sql + ", @note";

      sql = sql + ")";

      cmd.CommandText = BancoDados.ConverteSql(sql);

      AddParameter(cmd, "@orderId", orderId.Trim());

      // A null or blank id is stored as a single space rather than NULL; the readers trim it back,
      // so "  " comes back as "".
      if (concern.InternalId == null || concern.InternalId.Trim().Equals(""))
        AddParameter(cmd, "@internalId", " ");
      else
        AddParameter(cmd, "@internalId", concern.InternalId.Trim());

      // A non-blank ExternalId is stored as given, untrimmed, while InternalId above is trimmed.
      if (concern.ExternalId == null || concern.ExternalId.Trim().Equals(""))
        AddParameter(cmd, "@externalId", " ");
      else
        AddParameter(cmd, "@externalId", concern.ExternalId);

      // Built like AddParameter does, and added right after externalId so its position matches the
      // title marker.
      DbParameter parTitle = BancoDados.Fabrica.CreateParameter();
      parTitle.Direction = ParameterDirection.Input;
      parTitle.ParameterName = BancoDados.ConverteSql("@title");
      parTitle.DbType = DbType.String;
      cmd.Parameters.Add(parTitle);
      if (concern.Title != null)
        parTitle.Value = concern.Title;
      else
        parTitle.Value = DBNull.Value;

      AddParameter(cmd, "@classification", concern.Classification);

      // Stores NULL when there is no DefectKey or its Code is null.
      if (concern.DefectKey != null && concern.DefectKey.Code != null)
        AddParameter(cmd, "@defectKey", concern.DefectKey.Code);
      else
        AddParameter(cmd, "@defectKey", null);

      DbParameter parNote = BancoDados.Fabrica.CreateParameter();
      parNote.Direction = ParameterDirection.Input;
      parNote.ParameterName = BancoDados.ConverteSql("@note");
      parNote.DbType = DbType.String;
      cmd.Parameters.Add(parNote);
      // A missing note is stored as NULL; the Title fallback exists only on the read side.
      if (concern.CustomerStatement != null && concern.CustomerStatement.Note != null)
        parNote.Value = concern.CustomerStatement.Note;
      else
        parNote.Value = DBNull.Value;

      // The concern row is inserted before any child, and each child receives the concern's ids as
      // they were passed in.
      cmd.ExecuteNonQuery();

      if (concern.Part != null)
      {
        foreach (TypePartWoPrices part in concern.Part)
        {
          PartDAO.Insert(part, orderId, concern.InternalId, concern.ExternalId, null, null, tr);
        }
      }

      if (concern.WorkItem != null)
      {
        foreach (TypeWorkItemWoPrices work in concern.WorkItem)
        {
          WorkItemDAO.Insert(work, orderId, concern.InternalId, concern.ExternalId, null, null, tr);
        }
      }

      if (concern.ServicePackage != null)
      {
        foreach (TypeServicePackageCentralPrice package in concern.ServicePackage)
        {
          PackageDAO.Insert(package, orderId, concern.InternalId, concern.ExternalId, tr);
        }
      }
    }

    private static string Marcador(string name)
    {
      if (BancoDados.Tipo == 'I')
        return "?";
      else
        return name;
    }

    /// <summary>
    /// Appends an input parameter typed as DbType.String, named through ConverteSql, with null
    /// turned into DBNull; since it always appends, call order sets the positional order.
    /// </summary>
    private static void AddParameter(DbCommand cmd, string name, object value)
    {
      DbParameter par = BancoDados.Fabrica.CreateParameter();
      par.Direction = ParameterDirection.Input;
      par.ParameterName = BancoDados.ConverteSql(name);
      par.DbType = DbType.String;
      cmd.Parameters.Add(par);
      if (value != null)
        par.Value = value;
      else
        par.Value = DBNull.Value;
    }
  }
}
