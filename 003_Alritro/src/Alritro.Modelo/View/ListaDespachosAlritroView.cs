/*
 * One page of despachos with its Paginador and impo and expo totals; the list is not initialised
 * here, so it stays null until set.
 */
using Alpha.Utilidades.General.Entidades.Grilla;
using System.Collections.Generic;

namespace Alritro.Modelo.View
{
    public class ListaDespachosAlritroView
    {
        public Paginador Paginador { get; set; }
        public List<DespachoAlritroView> Despachos { get; set; }
        public int CantidadImpos { get; set; }
        public int CantidadExpos { get; set; }
    }
}
