/*
 * Reads the "Despachos" connection string from the application configuration each time it is
 * called.
 */
using System.Data.SqlClient;

namespace Alritro.Datos
{
    public static class ConnectionString
    {
        public static string Despachos()
        {
            return System.Configuration.ConfigurationManager.ConnectionStrings["Despachos"].ConnectionString;
        }
    }
}
