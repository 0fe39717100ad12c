/*
 * Reads and writes a user's settings row in Alritro_Configuracion, matched by UserId. Saving looks
 * the row up first, then asks SqlUtils to insert a new row or update the existing one.
 */
using Alpha.Utilidades.General.BaseDatos.SQL;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using Alritro.Modelo.View;

namespace Alritro.Datos.DA
{
    public static class ConfiguracionDA
    {
        public static ConfiguracionView ObtenerConfiguracion(int UserId)
        {
            using (var cn = new SqlConnection(ConnectionString.Despachos()))
            {
                // Returns null when the user has no row; if several rows match, only the first is
                // used.
                return cn.Query<ConfiguracionView>("select * from Alritro_Configuracion  where UserId = @UserId", new { UserId = UserId }).FirstOrDefault();
            }
        }

        public static void GuardarConfiguracion(ConfiguracionView Configuracion)
        {
            using (var cn = new SqlConnection(ConnectionString.Despachos()))
            {
                var data = cn.Query<ConfiguracionView>("select * from Alritro_Configuracion  where UserId = @UserId", new { UserId = Configuracion.UserId }).FirstOrDefault();
                if (data == null)
                {
                    SqlUtils.Insertar(Configuracion, ConnectionString.Despachos(), "Alritro_Configuracion");
                }
                else
                {
                    // Copies the stored ID onto the object so the update targets the existing row.
                    Configuracion.ID = data.ID;
                    SqlUtils.Modificar(Configuracion, ConnectionString.Despachos(), "Alritro_Configuracion");
                }
            }
        }
    }
}
