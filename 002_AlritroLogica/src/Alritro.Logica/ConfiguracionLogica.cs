using System.Collections.Generic;
using Alritro.Datos.DA;
using Alritro.Modelo.View;

namespace Alritro.Logica
{
    public static class ConfiguracionLogica
    {
        public static List<int> ObtenerEstadosConfiguracionAlertas(int UserId, int Ambito)
        {
            ConfiguracionView configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId) ?? new ConfiguracionView();
            List<int> ListaNotificacionesEmpresa = new List<int>();
            if (Ambito == 1) //Impo
            {
                if (configuracion.AlertaImpoAlta) ListaNotificacionesEmpresa.Add(1);
                if (configuracion.AlertaImpoOficializada) ListaNotificacionesEmpresa.Add(2);
                if (configuracion.AlertaImpoAduana) ListaNotificacionesEmpresa.Add(3);
                if (configuracion.AlertaImpoLiberada) ListaNotificacionesEmpresa.Add(4);
                if (configuracion.AlertaImpoFacturada) ListaNotificacionesEmpresa.Add(5);
                if (configuracion.AlertaImpoFinalizada) ListaNotificacionesEmpresa.Add(6);

            }
            else if (Ambito == 2) //Expo
            {
                if (configuracion.AlertaExpoAlta) ListaNotificacionesEmpresa.Add(1);
                if (configuracion.AlertaExpoOficializada) ListaNotificacionesEmpresa.Add(2);
                if (configuracion.AlertaExpoAduana) ListaNotificacionesEmpresa.Add(3);
                if (configuracion.AlertaExpoLiberada) ListaNotificacionesEmpresa.Add(4);
                if (configuracion.AlertaExpoFacturada) ListaNotificacionesEmpresa.Add(5);
                if (configuracion.AlertaExpoFinalizada) ListaNotificacionesEmpresa.Add(6);
            }
            return ListaNotificacionesEmpresa;

        }
    }
}
