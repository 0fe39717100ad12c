/*
 * Holds the same per-stage state as Despacho_Seguimiento_Alritro, but keyed by Carpeta instead of
 * tracking ID and Empresa. It adds both CUITs, FechaEstadoMaxima, FechaLibramientoCumplido,
 * FechaPrecumplido and EstadoPSADID.
 */
using System;
using Alpha.Utilidades.General.Entidades.Atributos.SQL;

namespace Alritro.Modelo.Model
{
    public class Despacho_Seguimiento_CarpetaAlritro
    {
        /// <summary>
        /// ID_Seguimiento is nullable, so a row can exist by Carpeta alone with no tracking Id.
        /// </summary>
        public Int32? ID_Seguimiento { get; set; }
        /// <summary>
        /// Carpeta is the only property with an attribute: Insert = true and Identidad = false,
        /// together with WhereUpdate and WhereExiste.
        /// </summary>
        [SqlAttribute(Actualizable = false, Identidad = false, Insert = true, WhereUpdate = true, WhereExiste = true)]
        public string Carpeta { get; set; }
        public string CuitDespachante { get; set; }
        public string CuitImpoExpo { get; set; }
        public int EstadoID { get; set; }
        public DateTime? FechaEstadoAlta { get; set; }
        public DateTime? FechaEstadoOficializada { get; set; }
        public DateTime? FechaEstadoOficializadaSIMI { get; set; }
        public DateTime? FechaEstadoAduana { get; set; }
        public DateTime? FechaEstadoLiberada { get; set; }
        public DateTime? FechaEstadoFacturada { get; set; }
        public DateTime? FechaEstadoFinalizada { get; set; }
        public DateTime? FechaEstadoArchivada { get; set; }
        /// <summary>
        /// FechaEstadoMaxima is stored on its own, and nothing here derives it from the stage
        /// dates.
        /// </summary>
        public DateTime? FechaEstadoMaxima { get; set; }
        public string NroDespacho { get; set; }
        public string NroDespachoSIMI { get; set; }
        public DateTime? FechaCumplido { get; set; }
        public DateTime? FechaRegistracionCumplido { get; set; }
        public string Canal { get; set; }
        public string NroReferenciaInterna { get; set; }
        public int Ambito { get; set; }
        public DateTime? FechaLibramientoCumplido { get; set; }
        public DateTime? FechaPrecumplido { get; set; }
        public int? EstadoPSADID { get; set; }
    }
}
