/*
 * Request body for one page of despachos, filtered by CUITs, state IDs, Operacion, an optional
 * AmbitoID and the Archivadas flag.
 */
using System.Collections.Generic;
namespace Alritro.Modelo.WebApi.Despachos
{
    public class Parametros_Despachos_PostObtenerDespachos
    {
        /// <summary>
        /// Only EstadosAlritroID starts as an empty list; both CUIT lists stay null unless they are
        /// sent.
        /// </summary>
        public Parametros_Despachos_PostObtenerDespachos()
        {
            EstadosAlritroID = new List<int>();
        }

        public int Pagina { get; set; }
        public int CantidadPorPagina { get; set; }
        public List<string> CuitsDespachantes { get; set; }
        public List<string> CuitsImpoExpo { get; set; }
        public List<int> EstadosAlritroID { get; set; }
        public string Operacion { get; set; }
        public int? AmbitoID { get; set; }
        public bool Archivadas { get; set; }
        public bool TraerCantidades { get; set; }
        public string ApiKey { get; set; }
    }
}
