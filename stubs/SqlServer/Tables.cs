// Stand-in for the SQL Server database of the previous version: its tables, read from a data file
// (<pcs><Table><Row Column="value" .../></Table></pcs>, every column text), and the one query shape
// its migration sends: SELECT * FROM table [WHERE a = b] [ORDER BY column].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace SqlServerStub
{
    public partial class SqlServerStandIn
    {
        class Table
        {
            public string[] Columns;
            public List<string[]> Rows = new List<string[]>();
        }

        static readonly Regex Select = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\S+)\s*=\s*(\S+))?(?:\s+ORDER\s+BY\s+(\w+))?\s*;?\s*$",
            RegexOptions.IgnoreCase);
        readonly Dictionary<string, Table> tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        void LoadTables(string dataFile)
        {
            var doc = new XmlDocument();
            doc.Load(dataFile);
            foreach (XmlElement t in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                var rows = t.ChildNodes.OfType<XmlElement>().ToList();
                var table = new Table { Columns = rows.SelectMany(r => r.Attributes.Cast<XmlAttribute>().Select(a => a.Name)).Distinct().ToArray() };
                foreach (var r in rows)
                    table.Rows.Add(table.Columns.Select(c => r.HasAttribute(c) ? r.GetAttribute(c) : null).ToArray());
                tables[t.Name] = table;
            }
        }

        byte[] Execute(string sql, Dictionary<string, string> parameters, bool rpc)
        {
            Match m = Select.Match(sql);
            if (!m.Success) return Error(102, "The stand-in answers only SELECT * FROM table [WHERE a = b] [ORDER BY column]: " + sql, rpc);
            Table table;
            if (!tables.TryGetValue(m.Groups[1].Value, out table)) return Error(208, "Invalid object name '" + m.Groups[1].Value + "'.", rpc);
            // A literal such as N'x' counts as a column name here and fails with error 207, and
            // quoted text can hold no space or doubled quote, all of which SQL Server accepts.
            string unknown = new[] { m.Groups[2].Value, m.Groups[3].Value, m.Groups[4].Value }
                .FirstOrDefault(o => o != "" && !o.StartsWith("'") && !IsNumber(o) && (o.StartsWith("@") ? !parameters.ContainsKey(o) : Column(table, o) < 0));
            if (unknown != null)
                return unknown.StartsWith("@") ? Error(137, "Must declare the scalar variable \"" + unknown + "\".", rpc) : Error(207, "Invalid column name '" + unknown + "'.", rpc);
            IEnumerable<string[]> rows = table.Rows;
            if (m.Groups[2].Success)
                rows = rows.Where(r =>
                {
                    string a = Operand(table, r, m.Groups[2].Value, parameters), b = Operand(table, r, m.Groups[3].Value, parameters);
                    return a != null && b != null && Compare(a, b) == 0;
                });
            if (m.Groups[4].Success)
            {
                int c = Column(table, m.Groups[4].Value);
                rows = rows.OrderBy(r => r[c], Comparer<string>.Create(Compare));
            }
            return ResultSet(table.Columns, rows.ToList(), rpc);
        }

        static int Column(Table table, string name)
        {
            return Array.FindIndex(table.Columns, c => c.Equals(name, StringComparison.OrdinalIgnoreCase));
        }

        static string Operand(Table table, string[] row, string operand, Dictionary<string, string> parameters)
        {
            if (operand.StartsWith("@")) return parameters[operand];
            if (operand.StartsWith("'")) return operand.Trim('\'');
            return IsNumber(operand) ? operand : row[Column(table, operand)];
        }

        static bool IsNumber(string s)
        {
            long n;
            return long.TryParse(s, out n);
        }

        // Numbers compare as numbers, text case-insensitively; NULL sorts first.
        static int Compare(string a, string b)
        {
            if (a == null || b == null) return a == b ? 0 : a == null ? -1 : 1;
            long x, y;
            // Two numeric strings compare as numbers even in ORDER BY, so "9" sorts before "10",
            // while SQL Server orders an nvarchar column as text, "10" first.
            if (long.TryParse(a, out x) && long.TryParse(b, out y)) return x.CompareTo(y);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
