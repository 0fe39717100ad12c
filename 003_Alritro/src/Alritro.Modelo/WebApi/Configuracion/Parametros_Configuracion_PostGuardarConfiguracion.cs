/*
 * Request body for saving a configuration: the ConfiguracionView to store and an ApiKey string.
 */
using Alritro.Modelo.Model;
using Alritro.Modelo.View;

namespace Alritro.Modelo.WebApi.Configuracion
{
    public class Parametros_Configuracion_PostGuardarConfiguracion
    {
        public ConfiguracionView Configuracion { get; set; }
        public string ApiKey { get; set; }
    }
}
