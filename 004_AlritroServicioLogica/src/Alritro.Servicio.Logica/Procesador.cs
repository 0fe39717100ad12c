/*
 * Static entry points that each fetch date cutoffs from FechasLogica when called and pass them to
 * a data-access routine; the methods share no state and impose no call order.
 */
using Alritro.Datos.DA;
using Alritro.Logica;

namespace Alritro.Servicio.Logica
{
    public static class Procesador
    {
        public static void ProcesarHome()
        {
            Alritro_HomeDA.CalcularHome(FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechasLogica.ObtenerFechaDesdeDespachos_Expo());
        }
        public static void ProcesarCarpetas()
        {
            // Folder processing takes only the import cutoff.
            Despacho_Seguimiento_CarpetaAlritroDA.ProcesarCarpetas(FechasLogica.ObtenerFechaDesdeDespachos_Impo());
        }
        public static void ProcesarAlertas()
        {
            Alritro_Home_AlertasDA.CalcularAlertas(FechasLogica.ObtenerListaFechasAlertas());
        }
        public static void GenerarAlertas()
        {
            AlertasLogica.GenerarAlertas();
        }
        public static void EliminarAntiguos()
        {
            // Both cutoffs are passed, import first then export, matching ProcesarHome.
            Despacho_Seguimiento_CarpetaAlritroDA.EliminarAntiguos(FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechasLogica.ObtenerFechaDesdeDespachos_Expo());
        }
    }
}
