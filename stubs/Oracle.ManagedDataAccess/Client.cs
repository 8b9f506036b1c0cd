// Stand-in for the Oracle managed client (Oracle.ManagedDataAccess.Client), which no registry serves
// for net48. It keeps only the members that the program calls and hands the work on to MySqlConnector
// and a MariaDB server running with sql_mode=ORACLE. Where the program relies on the Oracle client's
// behaviour, the stand-in gives it: several readers open at once on one connection (each reader is
// read whole into memory), commands taking part in the connection's open transaction, ":name"
// parameters, and Get* reads converting the value as the Oracle client does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbCommand CreateCommand() { return new OracleCommand(); }
        public override DbConnection CreateConnection() { return new OracleConnection(); }
        public override DbParameter CreateParameter() { return new OracleParameter(); }
    }

    public sealed class OracleConnection : DbConnection
    {
        private readonly MySqlConnection conexao = new MySqlConnection();
        private string connectionString;
        internal OracleTransaction Transacao;

        internal MySqlConnection Interna { get { return conexao; } }

        /// <summary>
        /// Takes the Oracle form "Data Source=host[:port]/service;User Id=..;Password=..", the
        /// service being the MariaDB database.
        /// </summary>
        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value;
                var oracle = new DbConnectionStringBuilder { ConnectionString = value };
                var mysql = new MySqlConnectionStringBuilder();
                string origem = Convert.ToString(oracle["Data Source"]);
                int barra = origem.IndexOf('/');
                string host = barra < 0 ? origem : origem.Substring(0, barra);
                if (barra >= 0) mysql.Database = origem.Substring(barra + 1);
                int doisPontos = host.IndexOf(':');
                if (doisPontos >= 0)
                {
                    mysql.Port = UInt32.Parse(host.Substring(doisPontos + 1));
                    host = host.Substring(0, doisPontos);
                }
                mysql.Server = host;
                mysql.UserID = Convert.ToString(oracle["User Id"]);
                mysql.Password = Convert.ToString(oracle["Password"]);
                mysql.AllowUserVariables = true;
                conexao.ConnectionString = mysql.ConnectionString;
            }
        }

        public override string Database { get { return conexao.Database; } }
        public override string DataSource { get { return conexao.DataSource; } }
        public override string ServerVersion { get { return conexao.ServerVersion; } }
        public override ConnectionState State { get { return conexao.State; } }
        public override void ChangeDatabase(string databaseName) { conexao.ChangeDatabase(databaseName); }
        public override void Close() { conexao.Close(); }

        public override void Open() { conexao.Open(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            Transacao = new OracleTransaction(this, conexao.BeginTransaction(isolationLevel));
            return Transacao;
        }

        protected override DbCommand CreateDbCommand() { return new OracleCommand { Connection = this }; }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection conexao;
        internal readonly MySqlTransaction Interna;

        internal OracleTransaction(OracleConnection conexao, MySqlTransaction interna)
        {
            this.conexao = conexao;
            Interna = interna;
        }

        public override IsolationLevel IsolationLevel { get { return Interna.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return conexao; } }
        public override void Commit() { Interna.Commit(); Termina(); }
        public override void Rollback() { Interna.Rollback(); Termina(); }

        private void Termina()
        {
            if (conexao.Transacao == this) conexao.Transacao = null;
        }
    }

    public sealed class OracleParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.String; }
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<DbParameter> lista = new List<DbParameter>();

        public override int Count { get { return lista.Count; } }
        public override object SyncRoot { get { return lista; } }
        public override int Add(object value) { lista.Add((DbParameter)value); return lista.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() { lista.Clear(); }
        public override bool Contains(object value) { return lista.Contains((DbParameter)value); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)lista).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return lista.GetEnumerator(); }
        public override int IndexOf(object value) { return lista.IndexOf((DbParameter)value); }
        public override int IndexOf(string parameterName) { return lista.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { lista.Insert(index, (DbParameter)value); }
        public override void Remove(object value) { lista.Remove((DbParameter)value); }
        public override void RemoveAt(int index) { lista.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return lista[index]; }
        protected override DbParameter GetParameter(string parameterName) { return lista[IndexOf(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { lista[index] = value; }
        protected override void SetParameter(string parameterName, DbParameter value) { lista[IndexOf(parameterName)] = value; }
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parametros = new OracleParameterCollection();
        private OracleConnection conexao;

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return conexao; } set { conexao = (OracleConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parametros; } }
        protected override DbTransaction DbTransaction { get; set; }
        /// <summary>
        /// Does nothing here, whereas the Oracle client's Cancel tries to stop the command that is
        /// running.
        /// </summary>
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        /// <summary>
        /// Builds the MySqlConnector command: ":name" markers outside quoted text become "@name",
        /// and the command joins the connection's open transaction as an Oracle command does.
        /// </summary>
        private MySqlCommand Interno()
        {
            var cmd = new MySqlCommand(Marcadores(CommandText), conexao.Interna);
            if (conexao.Transacao != null)
                cmd.Transaction = conexao.Transacao.Interna;
            cmd.CommandTimeout = CommandTimeout;
            foreach (DbParameter p in parametros)
            {
                // Parameters are matched by name, whatever their order. The Oracle client binds by
                // position unless BindByName is set, and this class has no such property.
                var mp = new MySqlParameter("@" + p.ParameterName.TrimStart(':', '@'), p.Value ?? DBNull.Value);
                mp.DbType = p.DbType;
                mp.Direction = p.Direction;
                cmd.Parameters.Add(mp);
            }
            return cmd;
        }

        private static string Marcadores(string sql)
        {
            var sb = new StringBuilder(sql.Length);
            bool aspas = false;
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') aspas = !aspas;
                if (!aspas && c == ':' && i + 1 < sql.Length && (Char.IsLetter(sql[i + 1]) || sql[i + 1] == '_'))
                    c = '@';
                sb.Append(c);
            }
            return sb.ToString();
        }

        public override int ExecuteNonQuery()
        {
            using (var cmd = Interno())
                return cmd.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            using (var cmd = Interno())
                return cmd.ExecuteScalar();
        }

        /// <summary>
        /// The behavior argument is ignored, so flags such as CloseConnection have no effect; the
        /// Oracle client honours them.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            using (var cmd = Interno())
            using (var reader = cmd.ExecuteReader())
                return new OracleDataReader(reader);
        }
    }

    /// <summary>
    /// The whole result, read into memory so that the connection is free for the next command.
    /// </summary>
    public sealed class OracleDataReader : DbDataReader
    {
        private readonly string[] nomes;
        private readonly List<object[]> linhas = new List<object[]>();
        private int atual = -1;
        private bool fechado;

        internal OracleDataReader(MySqlDataReader reader)
        {
            nomes = new string[reader.FieldCount];
            for (int i = 0; i < nomes.Length; i++) nomes[i] = reader.GetName(i);
            while (reader.Read())
            {
                var linha = new object[nomes.Length];
                reader.GetValues(linha);
                linhas.Add(linha);
            }
        }

        public override bool Read() { return ++atual < linhas.Count; }
        public override bool NextResult() { return false; }
        public override void Close() { fechado = true; }
        public override bool IsClosed { get { return fechado; } }
        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return nomes.Length; } }
        public override bool HasRows { get { return linhas.Count > 0; } }
        public override int RecordsAffected { get { return -1; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
        public override string GetName(int ordinal) { return nomes[ordinal]; }
        /// <summary>
        /// A name that matches no column gives -1 here, whereas the Oracle client throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override int GetOrdinal(string name) { return Array.FindIndex(nomes, n => String.Equals(n, name, StringComparison.OrdinalIgnoreCase)); }
        public override object GetValue(int ordinal) { return linhas[atual][ordinal]; }
        public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
        /// <summary>
        /// The type is taken from the first row's value, so a null there gives DBNull and an empty
        /// result gives object; the Oracle client reports the column's declared type.
        /// </summary>
        public override Type GetFieldType(int ordinal) { return linhas.Count > 0 ? linhas[0][ordinal].GetType() : typeof(object); }
        public override string GetDataTypeName(int ordinal) { return GetFieldType(ordinal).Name; }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, nomes.Length);
            Array.Copy(linhas[atual], values, n);
            return n;
        }

        // Text columns give their text, numbers and dates convert as the Oracle client converts them.
        public override string GetString(int ordinal) { return (string)GetValue(ordinal); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }

        /// <summary>
        /// GetBytes and GetChars always throw here, whereas the Oracle client reads LOB and LONG
        /// RAW data in pieces through them.
        /// </summary>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            throw new NotSupportedException();
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            throw new NotSupportedException();
        }
    }
}
