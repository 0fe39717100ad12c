// Stand-in for SQL Server's System.Data.SqlClient.SqlConnection: no SQL Server can be had here, so the
// connection string names a SQLite database file (e.g. "Data Source=alritro.db", see 001_Datos/Alritro.sql).
// Only the T-SQL forms that Alritro's queries use and SQLite lacks are rewritten, reading date literals
// day/month/year as a SQL Server set to Spanish does.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string ConnectionString) : base(ConnectionString)
        {
        }

        public override SqliteCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }

        public static string TraducirTSql(string Consulta)
        {
            if (Consulta == null)
            {
                return null;
            }
            Consulta = Regex.Replace(Consulta, @"OFFSET\s*(.+?)\s+ROWS\s+FETCH\s+NEXT\s+(.+?)\s+ROWS\s+ONLY", "LIMIT $2 OFFSET $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Consulta = Regex.Replace(Consulta, @"(?<='[^']*')\s*\+\s*(?=@)|(?<=@\w+)\s*\+\s*(?=')", " || ");
            Consulta = Regex.Replace(Consulta, @"cast\s*\(\s*([^()]+?)\s+as\s+date\s*\)", "datetime(date($1))", RegexOptions.IgnoreCase);
            return Regex.Replace(Consulta, @"'(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{2})(?::(\d{2}))?)?'", Fecha =>
                new DateTime(int.Parse(Fecha.Groups[3].Value), int.Parse(Fecha.Groups[2].Value), int.Parse(Fecha.Groups[1].Value),
                             Hora(Fecha.Groups[4]), Hora(Fecha.Groups[5]), Hora(Fecha.Groups[6])).ToString("\\'yyyy-MM-dd HH:mm:ss\\'", Globalization.CultureInfo.InvariantCulture));
        }

        private static int Hora(Group Parte)
        {
            return Parte.Success ? int.Parse(Parte.Value) : 0;
        }
    }

    public class SqlCommand : SqliteCommand
    {
        public override string CommandText
        {
            get { return base.CommandText; }
            set { base.CommandText = SqlConnection.TraducirTSql(value); }
        }
    }
}
