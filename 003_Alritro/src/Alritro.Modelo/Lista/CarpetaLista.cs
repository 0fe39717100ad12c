/*
 * Describes one row of a carpeta list, where each WebUtilsListaAtributo sets a property's column
 * order, group, caption, filtering and whether it shows. Properties without that attribute, such
 * as EstadoID, Ambito and FechaEstadoMaxima, carry row data but are not declared as list columns.
 * ProcesarDatosFila runs the base row processing and then turns the numeric Ambito and EstadoID
 * into the display texts AmbitoNombre and Estado. Carpeta is the only property with a
 * SqlAttribute.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;
using Alpha.Utilidades.General.Entidades.Atributos.WebUtils;
using Alpha.Utilidades.General.Entidades.WebUtils;
using System;
using Alritro.Modelo.Enums;

namespace Alritro.Modelo.Lista
{
    public class CarpetaLista : WebUtilsListaObjeto
    {
        /// <summary>
        /// The identifier column is hidden and not filterable. Being nullable, a row may carry no
        /// ID.
        /// </summary>
        [WebUtilsListaAtributo(Orden = 1, EsIdentificador = true, MostrarEnLista = false, Filtro = false, NombreColumna = "ID")]
        public int? ID_Seguimiento { get; set; }

        /// <summary>
        /// Carpeta is inserted but never updated, and it is used in the WHERE clauses of update and
        /// existence checks. Changing its value therefore changes which record those statements
        /// match.
        /// </summary>
        [WebUtilsListaAtributo(Orden = 2, MostrarEnLista = true, Filtro = true, Grupo = "Identificacion", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        [SqlAttribute(Actualizable = false, Identidad = false, Insert = true, WhereUpdate = true, WhereExiste = true)]
        public string Carpeta { get; set; }

        [WebUtilsListaAtributo(Orden = 3, MostrarEnLista = true, Grupo = "Identificacion", NombreColumna = "Ref.", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public string NroReferenciaInterna { get; set; }

        [WebUtilsListaAtributo(Orden = 4, MostrarEnLista = true, Filtro = true, Grupo = "CUITs", MostrarNombreEnValor = true, NombreColumna = "Despachante")]
        public string CuitDespachante { get; set; }
        [WebUtilsListaAtributo(Orden = 5, MostrarEnLista = true, Filtro = true, Grupo = "CUITs", MostrarNombreEnValor = true, NombreColumna = "Impo/Expo")]
        public string CuitImpoExpo { get; set; }

        /// <summary>
        /// EstadoID is the raw state number and has no list attribute. The visible Estado text is
        /// derived from it.
        /// </summary>
        public int EstadoID { get; set; }
        /// <summary>
        /// Estado is filled by ProcesarDatosFila, so any value loaded into it directly is replaced.
        /// </summary>
        [WebUtilsListaAtributo(Orden = 6, MostrarEnLista = true, Filtro = false)]
        public string Estado { get; set; }


        [WebUtilsListaAtributo(Orden = 7, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Alta", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoAlta { get; set; }
        [WebUtilsListaAtributo(Orden = 8, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Oficializada Def.", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoOficializada { get; set; }
        [WebUtilsListaAtributo(Orden = 9, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Oficializada SIMI", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoOficializadaSIMI { get; set; }
        [WebUtilsListaAtributo(Orden = 10, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Aduana", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoAduana { get; set; }
        [WebUtilsListaAtributo(Orden = 11, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Liberada", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoLiberada { get; set; }
        [WebUtilsListaAtributo(Orden = 12, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Facturada", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoFacturada { get; set; }
        [WebUtilsListaAtributo(Orden = 13, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Finalizada", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoFinalizada { get; set; }
        [WebUtilsListaAtributo(Orden = 14, MostrarEnLista = true, Grupo = "Fechas", NombreColumna = "Archivada", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaEstadoArchivada { get; set; }
        /// <summary>
        /// FechaEstadoMaxima has no list attribute, unlike the per-state dates above it.
        /// </summary>
        public DateTime? FechaEstadoMaxima { get; set; }


        [WebUtilsListaAtributo(Orden = 15, MostrarEnLista = true, Grupo = "Datos", NombreColumna = "Nro. Def", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public string NroDespacho { get; set; }
        [WebUtilsListaAtributo(Orden = 16, MostrarEnLista = true, Grupo = "Datos", NombreColumna = "Nro. SIMI", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public string NroDespachoSIMI { get; set; }

        [WebUtilsListaAtributo(Orden = 17, MostrarEnLista = true, Grupo = "Datos", NombreColumna = "Cumplido", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaCumplido { get; set; }
        [WebUtilsListaAtributo(Orden = 18, MostrarEnLista = true, Grupo = "Datos", NombreColumna = "Registracion Cumplido", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public DateTime? FechaRegistracionCumplido { get; set; }

        [WebUtilsListaAtributo(Orden = 19, MostrarEnLista = true, Grupo = "Datos", NombreColumna = "Canal", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public string Canal { get; set; }

        /// <summary>
        /// AmbitoNombre is derived from Ambito in ProcesarDatosFila rather than loaded, and it is
        /// not offered as a filter.
        /// </summary>
        [WebUtilsListaAtributo(Orden = 20, MostrarEnLista = true, Filtro = false, Grupo = "Datos", NombreColumna = "Ambito", MostrarNombreEnValor = true, MostrarSoloSiTieneValor = true)]
        public string AmbitoNombre { get; set; }
        /// <summary>
        /// Ambito is matched against AmbitoEnum, where 1 is Importacion and 2 is Exportacion.
        /// </summary>
        public int Ambito { get; set; }
        public DateTime? FechaLibramientoCumplido { get; set; }
        public DateTime? FechaPrecumplido { get; set; }

        /// <summary>
        /// Derives the two display texts after the base processing. AmbitoNombre comes from Ambito
        /// and Estado comes from EstadoID.
        /// </summary>
        public override void ProcesarDatosFila()
        {
            base.ProcesarDatosFila();
            // Any Ambito other than 1 or 2 leaves AmbitoNombre unchanged, which is null unless it
            // was set earlier.
            if (Ambito == (int)AmbitoEnum.Importacion)
            {
                AmbitoNombre = "Importación";
            }
            else if (Ambito == (int)AmbitoEnum.Exportacion)
            {
                AmbitoNombre = "Exportación";
            }
            // The cast does not validate the number. For example, EstadoID 3 gives "EnAduana" and
            // 8 gives "ANULADA", while 0 or 12 become the digits "0" or "12". The names come from
            // EstadoAlritroEnum, so their casing differs from Alritro_EstadoEnum.
            Estado = ((EstadoAlritroEnum)EstadoID).ToString();
        }
    }
}
