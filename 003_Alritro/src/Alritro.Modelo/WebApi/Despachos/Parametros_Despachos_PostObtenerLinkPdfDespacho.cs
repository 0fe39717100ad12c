/*
 * Request body carrying only the NroDespacho whose PDF link is asked for.
 */
namespace Alritro.Modelo.WebApi.Despachos
{
    public class Parametros_Despachos_PostObtenerLinkPdfDespacho
    {
        public string NroDespacho { get; set; }
    }
}
