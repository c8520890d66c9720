// Stand-in for the maker's framework: database access on PostgreSQL through Npgsql.
using System;
using System.Data;
using System.Text;
using Npgsql;
using NpgsqlTypes;
using Telvovio.General;

namespace Telvovio.Support.Database
{
    /// <summary>
    /// The server context's database: one connection and transaction, opened by Begin and released
    /// by Disconnect. Statements outside them run on a connection opened for the statement.
    /// </summary>
    public class GDatabase
    {
        private readonly String _ConnectionString;
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;

        public GDatabase(String connectionString)
        {
            _ConnectionString = connectionString;
            SQL = new GSql(this);
        }

        public String ConnectionString => _ConnectionString;
        public GSql SQL { get; }

        public void Begin()
        {
            if (_Connection == null)
            {
                _Connection = new NpgsqlConnection(_ConnectionString);
                _Connection.Open();
            }
            if (_Transaction == null)
            {
                _Transaction = _Connection.BeginTransaction();
            }
        }

        public void Commit()
        {
            _Transaction?.Commit();
            _Transaction = null;
        }

        public void Rollback()
        {
            _Transaction?.Rollback();
            _Transaction = null;
        }

        public void Disconnect()
        {
            Rollback();
            _Connection?.Dispose();
            _Connection = null;
        }

        internal T Run<T>(String sql, IGDbType[] inParams, Func<NpgsqlCommand, T> action)
        {
            NpgsqlConnection own = null;
            try
            {
                if (_Connection == null)
                {
                    own = new NpgsqlConnection(_ConnectionString);
                    own.Open();
                }
                using (NpgsqlCommand cmd = new NpgsqlCommand(Positional(sql), own ?? _Connection, own == null ? _Transaction : null))
                {
                    foreach (IGDbType p in inParams ?? new IGDbType[0])
                    {
                        // A null reference binds as NULL of an unknown type.
                        NpgsqlParameter par = new NpgsqlParameter { Value = p == null ? DBNull.Value : p.DbValue };
                        if (p != null && p.IsNull)
                        {
                            par.NpgsqlDbType = p is GString ? NpgsqlDbType.Text : p is GInt16 ? NpgsqlDbType.Smallint : p is GInt32 ? NpgsqlDbType.Integer
                                : p is GDecimal ? NpgsqlDbType.Numeric : p is GBoolean ? NpgsqlDbType.Boolean : NpgsqlDbType.Timestamp;
                        }
                        else if (p is GDateTime)
                        {
                            par.NpgsqlDbType = NpgsqlDbType.Timestamp;
                        }
                        cmd.Parameters.Add(par);
                    }
                    return action(cmd);
                }
            }
            finally
            {
                own?.Dispose();
            }
        }

        /// <summary>Turns each ? outside quotes into $1, $2, … in order.</summary>
        private static String Positional(String sql)
        {
            StringBuilder sb = new StringBuilder();
            bool quoted = false;
            int n = 0;
            foreach (char c in sql)
            {
                if (c == '\'')
                {
                    quoted = !quoted;
                }
                if (c == '?' && !quoted)
                {
                    sb.Append('$').Append(++n);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }

    public class GSql
    {
        private readonly GDatabase _Database;

        internal GSql(GDatabase database)
        {
            _Database = database;
        }

        /// <summary>Fills the output values from the first row; with no row they stay as they are.</summary>
        public void SelectImmediate(String sql, IGDbType[] inParams, IGDbType[] outParams)
        {
            _Database.Run(sql, inParams, cmd =>
            {
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        for (int i = 0; i < outParams.Length; i++)
                        {
                            outParams[i].DbValue = reader.GetValue(i);
                        }
                    }
                }
                return 0;
            });
        }

        public int Execute(String sql, params IGDbType[] inParams)
        {
            return _Database.Run(sql, inParams, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Adds a row per result row, setting the columns the table has by name.</summary>
        public void Fill(DataTable table, String sql, IGDbType[] inParams)
        {
            _Database.Run(sql, inParams, cmd =>
            {
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        DataRow row = table.NewRow();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            DataColumn col = table.Columns[reader.GetName(i)];
                            if (col != null)
                            {
                                object value = reader.GetValue(i);
                                row[col] = value is DBNull || col.DataType == value.GetType() ? value : Convert.ChangeType(value, col.DataType);
                            }
                        }
                        table.Rows.Add(row);
                    }
                }
                return 0;
            });
        }
    }
}
