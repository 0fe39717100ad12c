// Stand-in for SQL Server's System.Data.SqlClient.SqlConnection: no SQL Server can be had here, so the
// connection string names a SQLite database file (e.g. "Data Source=alritro.db", see 001_Datos/Alritro.sql).
// Only the T-SQL forms that Alritro's queries use and SQLite lacks are rewritten, reading date literals
// day/month/year as a SQL Server set to Spanish does, and ISO 8601 ones ('yyyy-MM-ddTHH:mm:ss') as any does;
// an empty IN list, which SQLite takes and SQL Server refuses, is refused too.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : SqliteConnection
    {
        public SqlConnection(string ConnectionString) : base(ConnectionString)
        {
        }

        /// <summary>
        /// Every command text passes through TraducirTSql here, whereas SQL Server's SqlConnection
        /// sends the text as written.
        /// </summary>
        public override SqliteCommand CreateCommand()
        {
            return new SqlCommand { Connection = this };
        }

        internal static string TraducirTSql(string Consulta)
        {
            if (Regex.IsMatch(Consulta, @"\bin\s*\(\s*\)", RegexOptions.IgnoreCase))
                throw new SqliteException("Incorrect syntax near ')': empty IN list.", 102);
            Consulta = Regex.Replace(Consulta, @"OFFSET\s*(.+?)\s+ROWS\s+FETCH\s+NEXT\s+(.+?)\s+ROWS\s+ONLY", "LIMIT $2 OFFSET $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Consulta = Regex.Replace(Consulta, @"(?<='[^']*')\s*\+\s*(?=@)|(?<=@\w+)\s*\+\s*(?=')", " || ");
            // datetime(date(x)) y no date(x): los literales de fecha pasan a 'yyyy-MM-dd HH:mm:ss', también a medianoche.
            Consulta = Regex.Replace(Consulta, @"cast\s*\(\s*([^()]+?)\s+as\s+date\s*\)", "datetime(date($1))", RegexOptions.IgnoreCase);
            return Regex.Replace(Consulta, @"'(?:\d{1,2}/\d{1,2}/\d{4}(?: \d{1,2}:\d{2}(?::\d{2})?)?|\d{4}-\d{2}-\d{2}T\d{2}:\d{2}:\d{2})'", Fecha =>
                DateTime.ParseExact(Fecha.Value.Trim('\''), new[] { "d/M/yyyy", "d/M/yyyy H:mm", "d/M/yyyy H:mm:ss", "yyyy-MM-dd'T'HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None)
                        .ToString("\\'yyyy-MM-dd HH:mm:ss\\'", CultureInfo.InvariantCulture));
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
