/*
 * Home-screen counts of expos, impos, alerts and archived items; unlike Alritro_Home it adds
 * CantidadAlertas and has no CUIT keys.
 */
namespace Alritro.Modelo.View
{
    public class HomeView
    {
        public int CantidadExpos { get; set; }
        public int CantidadImpos { get; set; }
        public int CantidadAlertas { get; set; }
        public int CantidadArchivadas { get; set; }
        public int CantidadArchivadasImpo { get; set; }
        public int CantidadArchivadasExpo { get; set; }
    }
}
