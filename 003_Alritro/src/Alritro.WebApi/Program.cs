using System.Configuration;
using System.Globalization;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Serialization;

namespace Alritro.WebApi
{
    public static class Program
    {
        public static void Main(string[] Argumentos)
        {
            // Corre en la cultura de la máquina en español (es-AR) para la que se escribió el código.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("es-AR");

            var Constructor = WebApplication.CreateBuilder(Argumentos);
            // DefaultContractResolver keeps property names as declared (CantidadImpos), instead of
            // the camelCase that AddNewtonsoftJson uses by default.
            Constructor.Services.AddControllers().AddNewtonsoftJson(Opciones => Opciones.SerializerSettings.ContractResolver = new DefaultContractResolver());
            var Aplicacion = Constructor.Build();
            Aplicacion.MapControllers();
            Aplicacion.Run();
        }

        /// <summary>
        /// Si la clave del pedido es la ApiKey de la configuración: sólo quien la tiene consulta o cambia datos.
        /// </summary>
        public static bool ApiKeyValida(string ApiKey)
        {
            // The comparison is exact and case-sensitive. The null check keeps a request without a
            // key from matching when the setting is missing, because both would be null.
            return ApiKey != null && ApiKey == ConfigurationManager.AppSettings["ApiKey"];
        }
    }
}
