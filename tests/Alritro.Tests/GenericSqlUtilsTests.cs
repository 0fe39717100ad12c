/*
 * Tests the SQL text that GenericSqlUtils builds. The update text names only the columns whose
 * values differ from the existing object, keyed by Id. The insert produces a parameterized
 * statement that runs on a freshly built database and reads back intact.
 */
using System;
using System.Data.SqlClient;
using Alritro.Datos;
using Alritro.Datos.DA;
using Alritro.Modelo.Model;
using Dapper;
using Newtonsoft.Json.Linq;
using Xunit;
using static Alritro.Tests.BaseDePrueba;

namespace Alritro.Tests
{
    public class GenericSqlUtilsTests
    {
        [Fact]
        public void GenerateUpdateQuery_EscribeSoloLasColumnasCambiadas()
        {
            var Existente = new Despacho_Seguimiento { Id = 7, CARPETA = "C-1", CLIENTE = "ACME", Estado = 2 };
            // Only CLIENTE differs from the existing object, and its quote must come out doubled
            // as 'O''Neil'. Id and the equal columns stay out of SET.
            dynamic Nuevo = JObject.FromObject(new { Id = 7, CARPETA = "C-1", CLIENTE = "O'Neil", Estado = 2 });

            string Consulta = GenericSqlUtils.GenerateUpdateQuery(Existente, Nuevo, "Despacho_Seguimiento");
            Assert.Equal("UPDATE Despacho_Seguimiento SET CLIENTE = 'O''Neil' WHERE Id = 7;", Consulta);

            dynamic Igual = JObject.FromObject(new { Id = 7, CARPETA = "C-1", CLIENTE = "ACME" });
            // Leaving out a column (Estado) does not count as a change. With no differing column,
            // no query is built and null is returned.
            Assert.Null(GenericSqlUtils.GenerateUpdateQuery(Existente, Igual, "Despacho_Seguimiento"));
        }

        [Fact]
        public void GenerateInsertQuery_ConParametros_SeEjecuta()
        {
            Crear();
            DynamicParameters Parametros;
            // The null CLIENTE is sent as a parameter and reads back null. The datetime keeps its
            // 9:00 hour.
            string Consulta = GenericSqlUtils.GenerateInsertQuery("Despacho_Seguimiento", JObject.FromObject(new { Id = 5, CARPETA = "C5", FECHA_CREACION = Hoy.AddHours(9), CLIENTE = (string)null }), out Parametros);
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                Assert.Equal(1, Conexion.Execute(Consulta, Parametros));
            }

            var Leido = DespachoDA.ObtenerDespachoSeguimiento(5);
            Assert.Equal(("C5", (DateTime?)Hoy.AddHours(9), (string)null), (Leido.CARPETA, Leido.FECHA_CREACION, Leido.CLIENTE));
        }
    }
}
