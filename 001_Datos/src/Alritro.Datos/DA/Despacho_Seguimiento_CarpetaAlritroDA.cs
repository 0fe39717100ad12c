/*
 * Builds and refreshes one tracking row per folder (Carpeta) in
 * Despacho_Seguimiento_CarpetaAlritro from the general Despacho_Seguimiento table and the Despacho
 * table. ProcesarCarpetas selects the source rows, reuses any stored row for the same Carpeta,
 * copies numbers and dates onto it, and derives a state through a chain of rules where the last
 * matching rule wins. It then saves the row with Insertar. SeleccionarChequearAlertas reads the
 * stored rows back by creation date, and EliminarAntiguos prunes old ones per scope. Each method
 * opens its own connection, and the class keeps no state between calls.
 */
using Alpha.Utilidades.General;
using Alpha.Utilidades.General.BaseDatos;
using Alpha.Utilidades.General.BaseDatos.SQL;
using Alpha.Utilidades.General.Entidades;
using Alpha.Utilidades.General.Entidades.WebService;
using Dapper;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Alritro.Datos.DA
{
    public static class Despacho_Seguimiento_CarpetaAlritroDA
    {
        /// <summary>
        /// True when the number contains SIMI, SIRA or SEDI in any letter case; null or blank gives
        /// false, so "x-sira-1" is true and "" is false.
        /// </summary>
        private static bool EsSimiSiraSedi(string NroDespacho)
        {
            return (!string.IsNullOrWhiteSpace(NroDespacho) && (NroDespacho.ToUpper().Contains("SIMI") || NroDespacho.ToUpper().Contains("SIRA") || NroDespacho.ToUpper().Contains("SEDI")));
        }
        public static void ProcesarCarpetas(DateTime FechaDesdeSeguimiento)
        {
            using (IDbConnection db = new SqlConnection(ConnectionString.Despachos()))
            {
                // The despachante and importer/exporter lists are built separately, so the query
                // below accepts any pairing of a CUIT from one list with a CUIT from the other.
                var listaDespachantesAlritro = db.Query<string>("select distinct CuitDespachante from Despacho_Seguimiento where Empresa = 'ALRITRO'").ToList();
                var listaImpoExpoAlritro = db.Query<string>("select distinct CuitImpoExpo from Despacho_Seguimiento where Empresa = 'ALRITRO'").ToList();

                // Rows are ordered by creation date ascending, so for a repeated Carpeta the newer
                // tracking row is processed after the older one.
                var Listado = db.Query<Despacho_Seguimiento>("Select * from Despacho_Seguimiento where CuitDespachante in @CuitsDespachante and CuitImpoExpo in @CuitsImpoExpo and FECHA_CREACION >= @FechaDesdeSeguimiento order by FECHA_CREACION asc", new { CuitsDespachante = listaDespachantesAlritro, CuitsImpoExpo = listaImpoExpoAlritro, FechaDesdeSeguimiento = FechaDesdeSeguimiento }).ToList();

                LogsUtils.Loguear("Cantidad registros a procesar por carpeta: " + Listado.Count().ToString(), Alpha.Utilidades.General.Entidades.WebService.Enums.TipoLogEnum.Información, null, null, null, null, null, null);

                foreach (var item in Listado)
                {
                    // Each row is handled in its own try, so one failing row is logged and the
                    // loop goes on with the next.
                    try
                    {
                        // An existing row for the same Carpeta is reused, so any field not
                        // overwritten below keeps its stored value, including FechaEstadoArchivada
                        // and NroDespachoSIMI.
                        var NewAlritro = db.Query<Despacho_Seguimiento_CarpetaAlritro>("Select * from Despacho_Seguimiento_CarpetaAlritro where Carpeta = @Carpeta", new { Carpeta = item.CARPETA }).FirstOrDefault();
                        if (NewAlritro == null)
                        {
                            NewAlritro = new Despacho_Seguimiento_CarpetaAlritro();
                        }

                        NewAlritro.ID_Seguimiento = item.Id;
                        NewAlritro.Carpeta = item.CARPETA;
                        // CUITs are trimmed and stripped of dashes, so " 11-222-3 " becomes
                        // "112223"; blank values leave the stored CUIT unchanged.
                        if (!string.IsNullOrWhiteSpace(item.CuitDespachante)) { NewAlritro.CuitDespachante = item.CuitDespachante.Trim().Replace("-", ""); }
                        if (!string.IsNullOrWhiteSpace(item.CuitImpoExpo)) { NewAlritro.CuitImpoExpo = item.CuitImpoExpo.Trim().Replace("-", ""); }
                        if (!string.IsNullOrWhiteSpace(item.TipoOperacion))
                        {
                            // "I" and "O" map to import and "E" to export, in any case and
                            // ignoring spaces; any other code leaves Ambito as it was.
                            if (item.TipoOperacion.Trim().ToUpper() == "I" || item.TipoOperacion.Trim().ToUpper() == "O")
                            {
                                NewAlritro.Ambito = (int)AmbitoEnum.Importacion;
                            }
                            else if (item.TipoOperacion.Trim().ToUpper() == "E")
                            {
                                NewAlritro.Ambito = (int)AmbitoEnum.Exportacion;
                            }
                        }

                        Despacho despachoInfo = null;
                        Despacho simiInfo = null;

                        if (!string.IsNullOrWhiteSpace(item.DESPACHO))
                        {
                            // A SIMI/SIRA/SEDI number goes to the SIMI field; any other number is
                            // taken as the customs dispatch number.
                            if (EsSimiSiraSedi(item.DESPACHO))
                            {
                                NewAlritro.NroDespachoSIMI = item.DESPACHO;
                            }
                            else
                            {
                                NewAlritro.NroDespacho = item.DESPACHO;
                            }
                        }
                        // A SIMI-type declaration to cancel overrides any SIMI number taken from
                        // DESPACHO just above.
                        if (!string.IsNullOrWhiteSpace(item.DECLARACION_A_CANCELAR) && EsSimiSiraSedi(item.DECLARACION_A_CANCELAR))
                        {
                            NewAlritro.NroDespachoSIMI = item.DECLARACION_A_CANCELAR;
                        }
                        if (!string.IsNullOrWhiteSpace(NewAlritro.NroDespachoSIMI))
                        {
                            // Only the first Despacho row with that number is used; if none exists
                            // the stored SIMI date is left unchanged.
                            simiInfo = db.Query<Despacho>("Select * from Despacho where NroDespacho = @NroDespacho", new { NroDespacho = NewAlritro.NroDespachoSIMI }).FirstOrDefault();
                            if (simiInfo != null)
                            {
                                NewAlritro.FechaEstadoOficializadaSIMI = simiInfo.FechaOficializacion;
                            }
                        }
                        // This reference is replaced further down by the dispatch's own reference
                        // when a Despacho row is found.
                        NewAlritro.NroReferenciaInterna = item.VUESTRA_REFERENCIA;
                        if (!string.IsNullOrWhiteSpace(NewAlritro.NroDespacho))
                        {
                            despachoInfo = db.Query<Despacho>("Select * from Despacho where NroDespacho = @NroDespacho", new { NroDespacho = NewAlritro.NroDespacho }).FirstOrDefault();
                            if (despachoInfo != null)
                            {
                                NewAlritro.FechaEstadoOficializada = despachoInfo.FechaOficializacion;
                            }
                        }

                        // Every state rule below only assigns, so rules later in the sequence
                        // override earlier ones, and the dispatch rules override the SIMI ones.
                        Alritro_EstadoEnum estado = Alritro_EstadoEnum.ALTA;

                        NewAlritro.FechaEstadoAlta = item.FECHA_CREACION;
                        if (simiInfo != null)
                        {
                            if (simiInfo.FechaOficializacion != null) { estado = Alritro_EstadoEnum.OFICIALIZADA; }
                            if (!string.IsNullOrWhiteSpace(simiInfo.EstadoDeclaracion) && simiInfo.EstadoDeclaracion.Trim() == "ANUL") { estado = Alritro_EstadoEnum.ANULADA; }
                        }

                        if (despachoInfo != null)
                        {
                            NewAlritro.FechaEstadoAduana = despachoInfo.FechaEstadoPRES;
                            // For numbers containing EC or EG the release date is the precumplido
                            // date, falling back to the cumplido date; other numbers use the CANC
                            // date.
                            if (despachoInfo.NroDespacho.Contains("EC") || despachoInfo.NroDespacho.Contains("EG"))
                            {
                                NewAlritro.FechaEstadoLiberada = despachoInfo.FechaPrecumplido != null ? despachoInfo.FechaPrecumplido : despachoInfo.FechaCumplido;
                            }
                            else
                            {
                                NewAlritro.FechaEstadoLiberada = despachoInfo.FechaEstadoCANC;
                            }
                            NewAlritro.FechaEstadoFacturada = despachoInfo.FechaFacturacion;
                            NewAlritro.FechaEstadoFinalizada = despachoInfo.FechaFacturacion;
                            NewAlritro.FechaCumplido = despachoInfo.FechaCumplido;
                            NewAlritro.FechaRegistracionCumplido = despachoInfo.FechaRegistracionCumplido;
                            NewAlritro.FechaLibramientoCumplido = despachoInfo.FechaLibramientoCumplido;
                            NewAlritro.FechaPrecumplido = despachoInfo.FechaPrecumplido;
                            NewAlritro.NroReferenciaInterna = despachoInfo.NroReferenciaInterna;
                            NewAlritro.Canal = despachoInfo.Canal;
                            NewAlritro.EstadoPSADID = despachoInfo.EstadoPSADID;

                            // The rules escalate in order: a dispatch with both PRES and invoicing
                            // dates passes through OFICIALIZADA and ENADUANA and ends as
                            // FACTURADA.
                            if (despachoInfo.FechaOficializacion != null) { estado = Alritro_EstadoEnum.OFICIALIZADA; }
                            if (despachoInfo.FechaEstadoPRES != null) { estado = Alritro_EstadoEnum.ENADUANA; }
                            // The SALI date counts as release only for SIMI-type numbers; the
                            // CANC, precumplido or cumplido dates count for any number.
                            if ((despachoInfo.FechaEstadoSALI != null && EsSimiSiraSedi(despachoInfo.NroDespacho)) || despachoInfo.FechaEstadoCANC != null || despachoInfo.FechaPrecumplido != null || despachoInfo.FechaCumplido != null) { estado = Alritro_EstadoEnum.LIBERADA; }
                            if (despachoInfo.FechaFacturacion != null) { estado = Alritro_EstadoEnum.FACTURADA; }
                            var estadosSumarios = new List<int>() { 2, 3, 4, 6, 9, 10 };
                            // An invoiced dispatch whose EstadoPSADID is in the list becomes
                            // ANULADA. Its archive date is the later of reception and invoicing:
                            // reception on day 10 and invoicing on day 5 give day 10.
                            if (despachoInfo.FechaFacturacion != null && despachoInfo.EstadoPSADID != null && estadosSumarios.Contains(despachoInfo.EstadoPSADID.Value))
                            {
                                estado = Alritro_EstadoEnum.ANULADA;

                                if (despachoInfo.FechaRecepcion != null && despachoInfo.FechaRecepcion > despachoInfo.FechaFacturacion)
                                {
                                    NewAlritro.FechaEstadoArchivada = despachoInfo.FechaRecepcion;
                                }
                                else
                                {
                                    NewAlritro.FechaEstadoArchivada = despachoInfo.FechaFacturacion;
                                }
                            }
                            // ANUL on the dispatch forces ANULADA whatever the earlier dates gave.
                            if (!string.IsNullOrWhiteSpace(despachoInfo.EstadoDeclaracion) && despachoInfo.EstadoDeclaracion.Trim() == "ANUL") { estado = Alritro_EstadoEnum.ANULADA; }
                        }
                        var estados = new List<int>();
                        estados.Add(5);
                        estados.Add(6);
                        estados.Add(7);
                        estados.Add(8);
                        if (item.Estado != null)
                        {
                            // Tracking states 5 to 8 hide the folder and override every
                            // dispatch-based state.
                            if (estados.Contains(item.Estado.Value))
                            {
                                estado = Alritro_EstadoEnum.OCULTA;
                            }
                        }

                        // A Carpeta containing "-CONT-" is FINALIZADA even over OCULTA.
                        if (!string.IsNullOrWhiteSpace(NewAlritro.Carpeta) && NewAlritro.Carpeta.Contains("-CONT-")) { estado = Alritro_EstadoEnum.FINALIZADA; }

                        if (estado == Alritro_EstadoEnum.ANULADA)
                        {
                            // The archive date may come from an earlier run, because the row is
                            // reused. Archived 45 days ago turns ANULADA into FINALIZADA; archived
                            // 10 days ago leaves it ANULADA.
                            if (NewAlritro.FechaEstadoArchivada != null)
                            {
                                if ((DateTime.Now - NewAlritro.FechaEstadoArchivada.Value).TotalDays > 30)
                                {
                                    estado = Alritro_EstadoEnum.FINALIZADA;
                                }
                            }
                        }

                        NewAlritro.EstadoID = (int)estado;

                        // Max over nullable dates skips nulls and returns null only when all seven
                        // are null; the SIMI official date counts too.
                        var fechas = new List<DateTime?>();
                        fechas.Add(NewAlritro.FechaEstadoAlta);
                        fechas.Add(NewAlritro.FechaEstadoOficializada);
                        fechas.Add(NewAlritro.FechaEstadoOficializadaSIMI);
                        fechas.Add(NewAlritro.FechaEstadoAduana);
                        fechas.Add(NewAlritro.FechaEstadoLiberada);
                        fechas.Add(NewAlritro.FechaEstadoFacturada);
                        fechas.Add(NewAlritro.FechaEstadoFinalizada);
                        NewAlritro.FechaEstadoMaxima = fechas.Max();

                        NewAlritro.Insertar(ConnectionString.Despachos(), null, null, true, null, false, null);
                    }
                    catch (Exception ex)
                    {
                        // The short message and the full exception text are both logged, and the
                        // row is left unsaved.
                        LogsUtils.Loguear(ex.Message, Alpha.Utilidades.General.Entidades.WebService.Enums.TipoLogEnum.Error, ex.ToString(), null, null, null, null, null);
                    }
                }
            }
        }

        public static List<Despacho_Seguimiento_CarpetaAlritro> SeleccionarChequearAlertas(DateTime FechaDesde)
        {
            using (IDbConnection db = new SqlConnection(ConnectionString.Despachos()))
            {
                // Returns every stored row created on or after FechaDesde, whatever its state; an
                // empty list if none match.
                var Carpetas = db.Query<Despacho_Seguimiento_CarpetaAlritro>("Select * from Despacho_Seguimiento_CarpetaAlritro where FechaEstadoAlta >= @Desde", new { Desde = FechaDesde }).ToList();
                return Carpetas;
            }
        }
        public static void EliminarAntiguos(DateTime FechaDesdeImpoMostrar, DateTime FechaDesdeExpoMostrar)
        {
            using (IDbConnection db = new SqlConnection(ConnectionString.Despachos()))
            {
                // Cutoffs are cut to midnight by .Date, so a 15:30 cutoff deletes rows created
                // before that day's start. Rows with no or another Ambito are never deleted, and
                // ToList forces each delete to run.
                db.Query("delete from Despacho_Seguimiento_CarpetaAlritro where Ambito = " + (int)AmbitoEnum.Importacion + " and FechaEstadoAlta < @Desde", new { Desde = FechaDesdeImpoMostrar.Date }).ToList();
                db.Query("delete from Despacho_Seguimiento_CarpetaAlritro where Ambito = " + (int)AmbitoEnum.Exportacion + " and FechaEstadoAlta < @Desde", new { Desde = FechaDesdeExpoMostrar.Date }).ToList();
            }
        }
    }
}
