/*
 * Summary counts of expos, impos, alerts and archived items, with no keys or paging.
 */
namespace Alritro.Modelo.View
{
    public class ResumenAlritroView
    {
        public int CantidadExpos { get; set; }
        public int CantidadImpos { get; set; }
        public int CantidadAlertas { get; set; }
        public int CantidadArchivo { get; set; }
    }
}
