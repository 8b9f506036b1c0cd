/*
 * Reads the xeCustomer row stored for an order and maps it either to a full TypeCustomer or to a
 * TypeCustomerOrg that carries only the callback and waiting fields. Both methods run the same
 * twelve-column query, bound through Marcador and AddParameter, which use "?" markers when
 * BancoDados.Tipo is 'I'. Each returns null when the order has no row, and turns a flag column
 * into true only when its trimmed text equals "S".
 */
using System;
using System.Data;
using System.Data.Common;

using xentry2.utils;

namespace xentry2.dao
{
  public class CustomerDAO
  {

    /// <summary>
    /// Every matching row replaces result, so with several rows for one order the last row read
    /// wins; with none the method returns null.
    /// </summary>
    public static TypeCustomer GetCustomer(string orderId)
    {
      DbConnection c = BancoDados.Conexao;
      TypeCustomer result = null;

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;
      cmd.CommandText = BancoDados.ConverteSql(
        string.Format(
          "select " +
          "  Number, " +
          "  Salutation, " +
          "  FirstName, " +
          "  LastName, " +
          "  Title, " +
          "  EmailAddress, " +
          "  PhoneNumber, " +
          "  Preferences, " +
          "  CallbackFlag, " +
          "  CallbackNote, " +
          "  WaitingFlag, " +
          "  WaitingNote " +
          "from xeCustomer " +
          "where OrderId={0}",
          Marcador("@orderId")));
      AddParameter(cmd, "@orderId", orderId ?? "");
      // Columns are read by fixed index, so the select list order above must stay as it is.
      DbDataReader rs = cmd.ExecuteReader();
      while (rs.Read())
      {
        result = new TypeCustomer();
        if (!rs.IsDBNull(0)) result.Number = rs.GetString(0).Trim();
        if (!rs.IsDBNull(1)) result.Salutation = rs.GetString(1).Trim();
        if (!rs.IsDBNull(2)) result.FirstName = rs.GetString(2).Trim();
        if (!rs.IsDBNull(3)) result.LastName = rs.GetString(3).Trim();
        if (!rs.IsDBNull(4)) result.Title = rs.GetString(4).Trim();
        if (!rs.IsDBNull(5)) result.EmailAddress = rs.GetString(5).Trim();
        if (!rs.IsDBNull(6)) result.PhoneNumber = rs.GetString(6).Trim();
        if (!rs.IsDBNull(7)) result.Preferences = rs.GetString(7).Trim();
        // CallbackFlagSpecified is set whenever the column is not NULL, so a value such as "N"
        // gives false with Specified true, while NULL leaves both unset.
        if (!rs.IsDBNull(8))
        {
          result.CallbackFlag = rs.GetString(8).Trim().Equals("S");
          result.CallbackFlagSpecified = true;
        }
        if (!rs.IsDBNull(9)) result.CallbackNote = rs.GetString(9).Trim();
        if (!rs.IsDBNull(10))
        {
          result.WaitingFlag = rs.GetString(10).Trim().Equals("S");
          result.WaitingFlagSpecified = true;
        }
        if (!rs.IsDBNull(11)) result.WaitingNote = rs.GetString(11).Trim();
      }
      rs.Close();
     
      return result;
    }


    /// <summary>
    /// Runs the same query as GetCustomer but maps only columns 8 to 11; the name and contact
    /// columns are selected and ignored.
    /// </summary>
    public static TypeCustomerOrg GetCustomerOrg(string orderId)
    {
      TypeCustomerOrg result = null;

      DbConnection c = BancoDados.Conexao;

      DbCommand cmd = BancoDados.Fabrica.CreateCommand();
      cmd.Connection = c;
      cmd.CommandText = BancoDados.ConverteSql(
        string.Format(
          "select " +
          "  Number, " +
          "  Salutation, " +
          "  FirstName, " +
          "  LastName, " +
          "  Title, " +
          "  EmailAddress, " +
          "  PhoneNumber, " +
          "  Preferences, " +
          "  CallbackFlag, " +
          "  CallbackNote, " +
          "  WaitingFlag, " +
          "  WaitingNote " +
          "from xeCustomer " +
          "where OrderId={0}",
          Marcador("@orderId")));
      AddParameter(cmd, "@orderId", orderId ?? "");
      DbDataReader rs = cmd.ExecuteReader();
      while (rs.Read())
      {
        result = new TypeCustomerOrg();
        // The same flag rule applies: true only for "S", and Specified marks that the column held
        // a value.
        if (!rs.IsDBNull(8))
        {
          result.CallbackFlag = rs.GetString(8).Trim().Equals("S");
          result.CallbackFlagSpecified = true;
        }
        if (!rs.IsDBNull(9)) result.CallbackNote = rs.GetString(9).Trim();
        if (!rs.IsDBNull(10))
        {
          result.WaitingFlag = rs.GetString(10).Trim().Equals("S");
          result.WaitingFlagSpecified = true;
        }
        if (!rs.IsDBNull(11)) result.WaitingNote = rs.GetString(11).Trim();
      }
      rs.Close();

      return result;
    }

    /// <summary>
    /// Gives the positional "?" when BancoDados.Tipo is 'I', otherwise the named marker.
    /// </summary>
    private static string Marcador(string name)
    {
      if (BancoDados.Tipo == 'I')
        return "?";
      else
        return name;
    }

    /// <summary>
    /// Appends a string-typed input parameter named through ConverteSql, binding null as DBNull.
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
