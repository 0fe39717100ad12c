/*
 * A view of one alert together with its despacho details.
 */
using System;

namespace Alritro.Modelo.View
{
    public class AlertaView
    {
        /// <summary>
        /// Despacho starts as an empty DespachoAlritroView, so it is non-null right after
        /// construction, including for objects made by Alritro_Alerta.ToView.
        /// </summary>
        public AlertaView()
        {
            Despacho = new DespachoAlritroView();
        }

        public int ID { get; set; }
        public DateTime Fecha { get; set; }
        public string Carpeta { get; set; }
        public int EstadoID { get; set; }
        public DespachoAlritroView Despacho { get; set; }
    }
}
