/*
 * Request body for one page of alerts, filtered by user, CUIT lists and AmbitoID, where
 * TraerCantidades asks for totals as well.
 */
using System.Collections.Generic;
using Alritro.Modelo.Enums;

namespace Alritro.Modelo.WebApi.Despachos
{
    public class Parametros_Despachos_PostObtenerAlertas
    {
        public int UserId { get; set; }
        public int Pagina { get; set; }
        public int CantidadPorPagina { get; set; }
        /// <summary>
        /// The CUIT lists are not initialised, so they are null unless the caller sends them.
        /// </summary>
        public List<string> CuitsDespachantes { get; set; }
        public List<string> CuitsImpoExpo { get; set; }
        public int AmbitoID { get; set; }
        public bool TraerCantidades { get; set; }
        public string ApiKey { get; set; }
    }
}
