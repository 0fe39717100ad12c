/*
 * Request body naming the UserId whose configuration is wanted, plus an ApiKey.
 */
namespace Alritro.Modelo.WebApi.Configuracion
{
    public class Parametros_Configuracion_PostObtenerConfiguracion
    {
        public int UserId { get; set; }
        public string ApiKey { get; set; }
    }
}
