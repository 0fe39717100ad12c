/*
 * Carries one customs declaration's number, a nullable date for each state code, billing and
 * fulfilment dates, channel, reference and declaration state, all as plain properties with no SQL
 * attributes.
 */
using System;

namespace Alritro.Modelo.Model
{
    public class Despacho
    {
        public string NroDespacho { get; set; }
        /// <summary>
        /// Every date here is nullable, so readers must check HasValue instead of expecting a
        /// default date when an event has no value.
        /// </summary>
        public DateTime? FechaOficializacion { get; set; }
        public DateTime? FechaEstadoOFIC { get; set; }
        public DateTime? FechaEstadoSALI { get; set; }
        public DateTime? FechaEstadoPRES { get; set; }
        public DateTime? FechaEstadoDENU { get; set; }
        public DateTime? FechaEstadoOBSR { get; set; }
        public DateTime? FechaEstadoAUTO { get; set; }
        public DateTime? FechaEstadoBLOQ { get; set; }
        public DateTime? FechaEstadoCANC { get; set; }
        public DateTime? FechaEstadoVENC { get; set; }
        public DateTime? FechaEstadoANUL { get; set; }
        public DateTime? FechaFacturacion { get; set; }
        /// <summary>
        /// EstadoPSADID is a nullable int, the same type it has in
        /// Despacho_Seguimiento_CarpetaAlritro and DespachoAlritroView.
        /// </summary>
        public int? EstadoPSADID { get; set; }
        public DateTime? FechaRecepcion { get; set; }
        public DateTime? FechaCumplido { get; set; }
        public DateTime? FechaRegistracionCumplido { get; set; }
        public string Canal { get; set; }
        public string NroReferenciaInterna { get; set; }
        public string EstadoDeclaracion { get; set; }
        public DateTime? FechaLibramientoCumplido { get; set; }
        public DateTime? FechaPrecumplido { get; set; }
    }
}
