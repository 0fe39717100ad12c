/*
 * Turns the state-change dates of recently changed folders into alert records. GenerarAlertas gets
 * the folders from the data layer using the five-day cutoff from FechasLogica. For each qualifying
 * folder it calls CrearAlerta once per recorded state date, and each call inserts one
 * Alritro_Alerta row.
 */
using System;
using System.Collections.Generic;
using Alritro.Modelo.Enums;
using Alritro.Datos.DA;
using Alritro.Modelo.Model;
using Alritro.Modelo.View;

namespace Alritro.Logica
{
    public static class AlertasLogica
    {
        /// <summary>
        /// Chequear Alertas (viene del Parser y por Tarea Programada una vez por dia)
        /// </summary>
        public static void GenerarAlertas()
        {
            //Primero traigo todas las alertas de carpetas abiertas desde los ultimos 5 dias
            List<Despacho_Seguimiento_CarpetaAlritro> CarpetasModificadas = Despacho_Seguimiento_CarpetaAlritroDA.SeleccionarChequearAlertas(FechasLogica.ObtenerFechaDesdeAlertas());

            foreach (Despacho_Seguimiento_CarpetaAlritro Carpeta in CarpetasModificadas)
            {
                // Only the ANULADA state is skipped here. A folder that has an archive date still
                // reaches the Archivada insert below.
                if (Carpeta.EstadoID != (int)EstadoAlritroEnum.ANULADA) //Las carpetas archivadas no deben tener alertas
                {
                    if (Carpeta.FechaEstadoAlta != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Alta, (DateTime)Carpeta.FechaEstadoAlta);
                    // The official date wins over the SIMI date, so a folder yields at most one
                    // Oficializada alert. The SIMI date is used only when the official date is
                    // null.
                    if (Carpeta.FechaEstadoOficializada != null)
                    {
                        CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Oficializada, (DateTime)Carpeta.FechaEstadoOficializada);
                    }
                    else if (Carpeta.FechaEstadoOficializadaSIMI != null)
                    {
                        CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Oficializada, (DateTime)Carpeta.FechaEstadoOficializadaSIMI);
                    }
                    if (Carpeta.FechaEstadoAduana != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.EnAduana, (DateTime)Carpeta.FechaEstadoAduana);
                    if (Carpeta.FechaEstadoLiberada != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Liberada, (DateTime)Carpeta.FechaEstadoLiberada);
                    if (Carpeta.FechaEstadoFacturada != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Facturada, (DateTime)Carpeta.FechaEstadoFacturada);
                    if (Carpeta.FechaEstadoFinalizada != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Finalizada, (DateTime)Carpeta.FechaEstadoFinalizada);
                    if (Carpeta.FechaEstadoArchivada != null) CrearAlerta(Carpeta.Carpeta, EstadoAlritroEnum.Archivada, (DateTime)Carpeta.FechaEstadoArchivada);
                }
            }
        }

        /// <summary>
        /// Builds an alert from the folder identifier, the state as its integer value and the given
        /// date, then hands it to the data layer. Nothing here checks for an existing alert with
        /// the same folder and state, so every call leads to one insert.
        /// </summary>
        public static void CrearAlerta(string Carpeta, EstadoAlritroEnum Estado, DateTime Fecha)
        {
            Alritro_Alerta alerta = new Alritro_Alerta();
            alerta.Carpeta = Carpeta;
            alerta.EstadoID = (int)Estado;
            alerta.Fecha = Fecha;
            Alritro_AlertaDA.Insertar(alerta);
        }
    }
}
