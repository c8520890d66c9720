// Stand-in for the maker's framework: statement builders and client filters. Both builders emit
// ? placeholders and carry their values in the same order.
using System;
using System.Collections.Generic;
using Telvovio.General.ApplicationServer;
using Telvovio.Support.Database;

namespace Telvovio.General
{
    public enum OperatorEnum
    {
        Eq,
#pragma warning disable CS0108
        Equals,
#pragma warning restore CS0108
        IsNull
    }

    public class GInsertUpdateBuilder
    {
        private readonly List<String> _Columns = new List<String>();
        private readonly List<IGDbType> _Values = new List<IGDbType>();

        public void Add(String column, IGDbType value)
        {
            _Columns.Add(column);
            _Values.Add(value);
        }

        /// <summary>Adds aktivita (when given), dat_zmena and zmenu_prov (the session's user).</summary>
        public void AddDZ(GInt16 aktivita)
        {
            if ((object)aktivita != null)
            {
                Add("aktivita", aktivita);
            }
            Add("dat_zmena", new GDateTime(DateTime.Now));
            GServerContext context = GServerContext.Current;
            Add("zmenu_prov", context == null ? GString.Null : context.GetSessionInfo().IxsZmp);
        }

        public String Insert => "(" + String.Join(", ", _Columns) + ")";
        public String Values => "(" + String.Join(", ", _Columns.ConvertAll(c => "?")) + ")";
        public String UpdateSet => String.Join(", ", _Columns.ConvertAll(c => c + " = ?"));
        public IGDbType[] InParams => _Values.ToArray();

        /// <summary>Inserts one row; without includeNulls the null values are left to the column defaults.</summary>
        public int RunInsert(GDatabase database, String table, bool includeNulls)
        {
            GInsertUpdateBuilder ins = new GInsertUpdateBuilder();
            for (int i = 0; i < _Columns.Count; i++)
            {
                if (includeNulls || (_Values[i] != null && !_Values[i].IsNull))
                {
                    ins.Add(_Columns[i], _Values[i]);
                }
            }
            return database.SQL.Execute("INSERT INTO " + table + " " + ins.Insert + " VALUES " + ins.Values, ins.InParams);
        }
    }

    public class GWhereBuilder
    {
        private readonly List<String> _Conditions = new List<String>();
        private readonly List<IGDbType> _Values = new List<IGDbType>();

        public void Add(String column, OperatorEnum op, IGDbType value)
        {
            if (op == OperatorEnum.IsNull)
            {
                _Conditions.Add(column + " IS NULL");
                return;
            }
            _Conditions.Add(column + " = ?");
            _Values.Add(value);
        }

        public void Add(String condition)
        {
            _Conditions.Add(condition);
        }

        public String Where => _Conditions.Count == 0 ? "1 = 1" : String.Join(" AND ", _Conditions);
        public IGDbType[] InParams => _Values.ToArray();
    }
}

namespace Telvovio.General.Service
{
    /// <summary>A condition on one column of a code list, named by the list's filter enum.</summary>
    public class GFilter<T>
    {
        public GFilter(T column, OperatorEnum op, Object value)
        {
            Column = column;
            Operator = op;
            Value = value;
        }

        public T Column { get; }
        public OperatorEnum Operator { get; }
        public Object Value { get; }
    }
}
