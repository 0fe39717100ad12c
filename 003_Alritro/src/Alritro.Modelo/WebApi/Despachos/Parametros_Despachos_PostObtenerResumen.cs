/*
 * Request body for one user's summary counts, filtered by despachante and importer/exporter CUIT
 * lists, plus an ApiKey.
 */
using System.Collections.Generic;

namespace Alritro.Modelo.WebApi.Despachos
{
    public class Parametros_Despachos_PostObtenerResumen
    {
        public int UserId { get; set; }
        public List<string> CuitsDespachantes { get; set; }
        public List<string> CuitsImpoExpo { get; set; }
        public string ApiKey { get; set; }
    }
}
