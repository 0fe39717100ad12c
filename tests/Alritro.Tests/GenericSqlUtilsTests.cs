using Alritro.Datos.DA;
using Alritro.Modelo.Model;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Alritro.Tests
{
    public class GenericSqlUtilsTests
    {
        [Fact]
        public void GenerateUpdateQuery_EscribeSoloLasColumnasCambiadas()
        {
            var Existente = new Despacho_Seguimiento { Id = 7, CARPETA = "C-1", CLIENTE = "ACME", Estado = 2 };
            dynamic Nuevo = JObject.FromObject(new { Id = 7, CARPETA = "C-1", CLIENTE = "O'Neil", Estado = 2 });

            string Consulta = GenericSqlUtils.GenerateUpdateQuery(Existente, Nuevo, "Despacho_Seguimiento");
            Assert.Equal("UPDATE Despacho_Seguimiento SET CLIENTE = 'O''Neil' WHERE Id = 7;", Consulta);

            dynamic Igual = JObject.FromObject(new { Id = 7, CARPETA = "C-1", CLIENTE = "ACME" });
            Assert.Null(GenericSqlUtils.GenerateUpdateQuery(Existente, Igual, "Despacho_Seguimiento"));
        }
    }
}
