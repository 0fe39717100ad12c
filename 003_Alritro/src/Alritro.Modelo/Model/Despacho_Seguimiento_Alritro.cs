/*
 * Links a tracking row to its Alritro state through Despacho_SeguimientoID and Empresa, both
 * flagged WhereUpdate. It holds the current EstadoID, one nullable date per stage, declaration and
 * SIMI numbers, fulfilment dates, channel, reference and Ambito.
 */
using System;
using Alpha.Utilidades.General.Entidades.Atributos.SQL;

namespace Alritro.Modelo.Model
{
    public class Despacho_Seguimiento_Alritro
    {
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true)]
        public int Despacho_SeguimientoID { get; set; }

        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true)]
        public string Empresa { get; set; }
        /// <summary>
        /// EstadoID and Ambito are non-nullable ints, so an unset value reads as 0 rather than
        /// null.
        /// </summary>
        public int EstadoID { get; set; }
        public DateTime? FechaEstadoAlta { get; set; }
        public DateTime? FechaEstadoOficializada { get; set; }
        public DateTime? FechaEstadoOficializadaSIMI { get; set; }
        public DateTime? FechaEstadoAduana { get; set; }
        public DateTime? FechaEstadoLiberada { get; set; }
        public DateTime? FechaEstadoFacturada { get; set; }
        public DateTime? FechaEstadoFinalizada { get; set; }
        public DateTime? FechaEstadoArchivada { get; set; }
        public string NroDespacho { get; set; }
        public string NroDespachoSIMI { get; set; }
        public DateTime? FechaCumplido { get; set; }
        public DateTime? FechaRegistracionCumplido { get; set; }
        public string Canal { get; set; }
        public string NroReferenciaInterna { get; set; }
        public int Ambito { get; set; }
    }
}
