/*
 * A display model for one despacho. It holds identifiers, channel, state as both enum and name,
 * Ambito as both enum and ID, per-stage dates already as strings, a SIMI list, a record count and
 * five hexadecimal colour strings.
 */
using System;
using System.Collections.Generic;
using Alritro.Modelo.Enums;

namespace Alritro.Modelo.View
{
    public class DespachoAlritroView
    {
        /// <summary>
        /// Simis starts as an empty list, so callers can add to it or iterate it without a null
        /// check.
        /// </summary>
        public DespachoAlritroView()
        {
            Simis = new List<SimiAlritroView>();
        }

        public string NroDespacho { get; set; }
        public string IdentificadorPropio { get; set; }
        public string Referencia { get; set; }
        public string Canal { get; set; }
        public string TipoImpoExpo { get; set; }
        public int? EstadoID { get; set; }
        public DateTime? FechaCumplido { get; set; }
        public DateTime? FechaRegistracionCumplido { get; set; }
        /// <summary>
        /// EstadoAlritro and NombreEstadoAlritro are set separately, as are Ambito and AmbitoID;
        /// nothing here keeps either pair in step.
        /// </summary>
        public EstadoAlritroEnum EstadoAlritro { get; set; }
        public string NombreEstadoAlritro { get; set; }
        public AmbitoEnum Ambito { get; set; }
        public int AmbitoID { get; set; }
        /// <summary>
        /// Stage dates are strings here, unlike the nullable DateTime stage dates in
        /// Despacho_Seguimiento_CarpetaAlritro, so they must be formatted before they are set.
        /// </summary>
        public string FechaEstadoAlritroALTA { get; set; }
        public string FechaEstadoAlritroOFICIALIZADA_SIMI { get; set; }
        public string FechaEstadoAlritroOFICIALIZADA { get; set; }
        public string FechaEstadoAlritroADUANA { get; set; }
        public string FechaEstadoAlritroLIBERADA { get; set; }
        public string FechaEstadoAlritroFACTURADA { get; set; }
        public string FechaEstadoAlritroFINALIZADA { get; set; }
        public string FechaEstadoAlritroARCHIVADA { get; set; }
        public bool Cumplido { get; set; }
        public string NroDespachoSIMI { get; set; }
        public EstadoAlritroEnum? TipoAlerta { get; set; }
        public List<SimiAlritroView> Simis { get; set; }
        public int CantidadRegistros { get; set; }
        public bool Vacio { get; set; }
        public int? EstadoPSADID { get; set; }
        public string ColorHexadecimalEstado1 { get; set; }
        public string ColorHexadecimalEstado2 { get; set; }
        public string ColorHexadecimalEstado3 { get; set; }
        public string ColorHexadecimalEstado4 { get; set; }
        public string ColorHexadecimalEstado5 { get; set; }
    }
}
