/*
 * One page of alerts: a Paginador, the list of AlertaView and the impo and expo totals.
 */
using Alpha.Utilidades.General.Entidades.Grilla;
using System.Collections.Generic;

namespace Alritro.Modelo.View
{
    public class ListaAlertasView
    {
        public Paginador Paginador { get; set; }
        public List<AlertaView> Alertas { get; set; }
        public int CantidadImpos { get; set; }
        public int CantidadExpos { get; set; }
    }
}
