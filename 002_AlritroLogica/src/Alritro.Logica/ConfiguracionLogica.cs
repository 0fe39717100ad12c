/*
 * Translates a user's stored alert preferences into the list of state IDs that user wants alerts
 * for. The scope value picks either the import flag set or the export flag set.
 */
using System.Collections.Generic;
using Alritro.Datos.DA;
using Alritro.Modelo.Enums;
using Alritro.Modelo.View;

namespace Alritro.Logica
{
    public static class ConfiguracionLogica
    {
        public static List<int> ObtenerEstadosConfiguracionAlertas(int UserId, int Ambito)
        {
            // A missing configuration is replaced by a fresh ConfiguracionView, so the method
            // still returns a list instead of failing on null.
            ConfiguracionView configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId) ?? new ConfiguracionView();
            List<int> ListaNotificacionesEmpresa = new List<int>();
            // Each enabled flag adds its state in a fixed order, Alta through Finalizada. For
            // example, with only the import flags Alta and Liberada on, the result is [Alta,
            // Liberada] as integers. No flag maps to Archivada.
            if (Ambito == (int)AmbitoEnum.Importacion)
            {
                if (configuracion.AlertaImpoAlta) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Alta);
                if (configuracion.AlertaImpoOficializada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Oficializada);
                if (configuracion.AlertaImpoAduana) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.EnAduana);
                if (configuracion.AlertaImpoLiberada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Liberada);
                if (configuracion.AlertaImpoFacturada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Facturada);
                if (configuracion.AlertaImpoFinalizada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Finalizada);

            }
            else if (Ambito == (int)AmbitoEnum.Exportacion)
            {
                if (configuracion.AlertaExpoAlta) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Alta);
                if (configuracion.AlertaExpoOficializada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Oficializada);
                if (configuracion.AlertaExpoAduana) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.EnAduana);
                if (configuracion.AlertaExpoLiberada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Liberada);
                if (configuracion.AlertaExpoFacturada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Facturada);
                if (configuracion.AlertaExpoFinalizada) ListaNotificacionesEmpresa.Add((int)EstadoAlritroEnum.Finalizada);
            }
            // A scope value that matches neither import nor export skips both branches and returns
            // an empty list.
            return ListaNotificacionesEmpresa;

        }
    }
}
