using Alritro.Datos.DA;
using Alritro.Modelo.View;
using Alritro.Modelo.WebApi.Configuracion;
using Microsoft.AspNetCore.Mvc;

namespace Alritro.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class ConfiguracionController : ControllerBase
    {
        [HttpPost]
        public ConfiguracionView PostObtenerConfiguracion(Parametros_Configuracion_PostObtenerConfiguracion Parametros)
        {
            return ConfiguracionDA.ObtenerConfiguracion(Parametros.UserId) ?? new ConfiguracionView { UserId = Parametros.UserId };
        }

        [HttpPost]
        public void PostGuardarConfiguracion(Parametros_Configuracion_PostGuardarConfiguracion Parametros)
        {
            ConfiguracionDA.GuardarConfiguracion(Parametros.Configuracion);
        }
    }
}
