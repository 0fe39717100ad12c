/*
 * Serves two POST actions that read and save a user's configuration. Each answers 401 unless
 * Program.ApiKeyValida accepts the ApiKey carried in the request body, and otherwise delegates to
 * ConfiguracionDA.
 */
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
        public ActionResult<ConfiguracionView> PostObtenerConfiguracion(Parametros_Configuracion_PostObtenerConfiguracion Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            // When the user has no stored configuration, the caller gets a new view that has only
            // UserId set, instead of null.
            return ConfiguracionDA.ObtenerConfiguracion(Parametros.UserId) ?? new ConfiguracionView { UserId = Parametros.UserId };
        }

        [HttpPost]
        public ActionResult PostGuardarConfiguracion(Parametros_Configuracion_PostGuardarConfiguracion Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            ConfiguracionDA.GuardarConfiguracion(Parametros.Configuracion);
            return Ok();
        }
    }
}
