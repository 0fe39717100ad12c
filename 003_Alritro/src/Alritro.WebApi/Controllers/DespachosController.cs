/*
 * Serves the dispatch screens over POST: paged dispatch lists, paged alerts, a summary, an
 * insert-or-update of a Despacho_Seguimiento row and a PDF link. The first four actions check the
 * body's ApiKey with Program.ApiKeyValida and answer 401 when it fails. Data comes from the Datos
 * DA classes. The date windows come from FechasLogica, so every caller shares the same cutoffs.
 * The list actions add totals only when TraerCantidades is set.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Alritro.Datos.DA;
using Alritro.Logica;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using Alritro.Modelo.View;
using Alritro.Modelo.WebApi.Despachos;
using Microsoft.AspNetCore.Mvc;

namespace Alritro.WebApi.Controllers
{
    [ApiController]
    [Route("api/[controller]/[action]")]
    public class DespachosController : ControllerBase
    {
        [HttpPost]
        public ActionResult<ListaDespachosAlritroView> PostObtenerDespachos(Parametros_Despachos_PostObtenerDespachos Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            // Asking for archived dispatches replaces any state filter with the single Archivada
            // state. Otherwise the caller's EstadosAlritroID list is passed through unchanged,
            // null included.
            var Estados = Parametros.Archivadas ? new List<int> { (int)EstadoAlritroEnum.Archivada } : Parametros.EstadosAlritroID;
            var Lista = new ListaDespachosAlritroView();
            // The two FechasLogica dates bound the Alta date of imports and exports separately. In
            // DatosTests they leave out an import 201 days old and an export 91 days old, but keep
            // ones 150 and 80 days old.
            Lista.Despachos = DespachoDA.Seleccionar(Parametros.Pagina, Parametros.CantidadPorPagina, Parametros.CuitsDespachantes, Parametros.CuitsImpoExpo, Estados, null,
                                                     Parametros.Operacion, Parametros.AmbitoID, FechasLogica.ObtenerFechaDesdeDespachos_Impo(), FechasLogica.ObtenerFechaDesdeDespachos_Expo());
            if (Parametros.TraerCantidades)
            {
                // The totals come from Alritro_HomeDA.SeleccionarHome for the same CUIT lists, not
                // from the page just read. They switch to the archived counts whenever Archivadas
                // is set, which keeps them consistent with the list above.
                var Home = Alritro_HomeDA.SeleccionarHome(Parametros.CuitsDespachantes, Parametros.CuitsImpoExpo);
                Lista.CantidadImpos = Parametros.Archivadas ? Home.CantidadArchivadasImpo : Home.CantidadImpos;
                Lista.CantidadExpos = Parametros.Archivadas ? Home.CantidadArchivadasExpo : Home.CantidadExpos;
            }
            return Lista;
        }

        [HttpPost]
        public ActionResult<ListaAlertasView> PostObtenerAlertas(Parametros_Despachos_PostObtenerAlertas Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            // The alert states are derived from the user's saved configuration for the requested
            // ambit. A state the user has switched off is therefore never queried.
            var Estados = ConfiguracionLogica.ObtenerEstadosConfiguracionAlertas(Parametros.UserId, Parametros.AmbitoID);
            // One FechaDesde is computed once and used for the page and both counts, so the totals
            // describe the same window as the listed alerts.
            var FechaDesde = FechasLogica.ObtenerFechaDesdeAlertas();
            var Lista = new ListaAlertasView();
            Lista.Alertas = Alritro_AlertaDA.Seleccionar(Parametros.Pagina, Parametros.CantidadPorPagina, FechaDesde, Parametros.CuitsDespachantes,
                                                         Parametros.CuitsImpoExpo, Parametros.AmbitoID, Estados).Select(Alerta =>
            {
                // Each alert is mapped to its view and then given its dispatch looked up by
                // folder. That is one extra query per alert on the page.
                var Vista = Alerta.ToView();
                Vista.Despacho = DespachoDA.SeleccionarPorCarpeta(Alerta.Carpeta);
                return Vista;
            }).ToList();
            if (Parametros.TraerCantidades)
            {
                Lista.CantidadImpos = Alritro_Home_AlertasDA.CantidadImpos(Parametros.UserId, Parametros.CuitsDespachantes, Parametros.CuitsImpoExpo, FechaDesde);
                Lista.CantidadExpos = Alritro_Home_AlertasDA.CantidadExpos(Parametros.UserId, Parametros.CuitsDespachantes, Parametros.CuitsImpoExpo, FechaDesde);
            }
            return Lista;
        }

        [HttpPost]
        public ActionResult<ResumenAlritroView> PostObtenerResumen(Parametros_Despachos_PostObtenerResumen Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            // The summary uses the alert date window, the same one as PostObtenerAlertas.
            return DespachoDA.ObtenerResumen(Parametros.CuitsDespachantes, Parametros.CuitsImpoExpo, Parametros.UserId, FechasLogica.ObtenerFechaDesdeAlertas());
        }

        /// <summary>
        /// Alta o actualización de un registro de Despacho_Seguimiento (sólo las columnas que cambian).
        /// </summary>
        /// <returns>Cantidad de registros escritos, -1 si no había cambios.</returns>
        [HttpPost]
        public ActionResult<int> PostSeguimiento(Parametros_Despachos_PostSeguimiento Parametros)
        {
            if (!Program.ApiKeyValida(Parametros.ApiKey))
            {
                return Unauthorized();
            }
            Despacho_Seguimiento Existente = DespachoDA.ObtenerDespachoSeguimiento((int)Parametros.Despacho_Seguimiento.Id);
            // If a row with that Id exists, only its differing columns are written. Otherwise the
            // whole incoming object is inserted into Despacho_Seguimiento by table name.
            int Cantidad = Existente != null
                ? DespachoDA.UpdateDespachoSeguimiento_OnlyDifferences(Existente, Parametros.Despacho_Seguimiento)
                : DespachoDA.InsertarDynamic("Despacho_Seguimiento", Parametros.Despacho_Seguimiento);
            return Cantidad;
        }

        [HttpPost]
        public string PostObtenerLinkPdfDespacho(Parametros_Despachos_PostObtenerLinkPdfDespacho Parametros)
        {
            // The configured LinkPdfDespacho value is a format string; its {0} placeholder
            // receives NroDespacho.
            return string.Format(ConfigurationManager.AppSettings["LinkPdfDespacho"], Parametros.NroDespacho);
        }
    }
}
