/*
 * A flat record of one shipment's tracking sheet. It runs from creation and SIMI data through
 * arrival, readiness, officialisation, release and invoicing, then adds day counters, company,
 * CUITs, state and audit fields. Only Id carries a SqlAttribute; every other property has none.
 * Most amounts and counts are strings, so this class enforces no numeric rules.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;
using System;

namespace Alritro.Modelo.Model
{
    public class Despacho_Seguimiento
    {
        /// <summary>
        /// Id is flagged Identidad and PK with Insert = true, whereas Alritro_Alerta.ID sets Insert
        /// = false; keep the difference in mind when copying either flag set.
        /// </summary>
        [SqlAttribute(Actualizable = false, Identidad = true, Insert = true, PK = true)]
        public Int32 Id { get; set; }
        public string CARPETA { get; set; }
        public DateTime? FECHA_CREACION { get; set; }
        public string CODIGO_DORNENIA { get; set; }
        public string VUESTRA_REFERENCIA { get; set; }
        public string CLIENTE { get; set; }
        public string NRO_DE_FACTURA { get; set; }
        public string VENDEDOR_COMPRADOR { get; set; }
        public string ORIGEN { get; set; }
        public string PROCEDENCIA { get; set; }
        public string DECLARACION_A_CANCELAR { get; set; }
        public string DESCRIPCION_MERCADERIA { get; set; }
        /// <summary>
        /// Quantities, unit values, FOB amounts and weights are strings, so whatever reads them has
        /// to do any numeric parsing or formatting.
        /// </summary>
        public string CANTIDAD_UNIDADES { get; set; }
        public string VALOR_UNITARIO_SIMI { get; set; }
        public string MONTO_FOB_TOTAL { get; set; }
        public string DIVISA_FOB_SIMI { get; set; }
        public string CONDICION_VENTA_SIMI { get; set; }
        public DateTime? FECHA_OFIC_SIMI { get; set; }
        public DateTime? APROBACION_SIMI { get; set; }
        public DateTime? FECHA_VTO_SIMI { get; set; }
        public string ESTADO_SIMI { get; set; }
        public string LNA { get; set; }
        public string NRO_DE_LNA { get; set; }
        public DateTime? FECHA_DE_ARRIBO { get; set; }
        public string CONDICION_VENTA { get; set; }
        public string MONTO_FOB { get; set; }
        public string DIVISA_FOB { get; set; }
        public string MEDIO_DE_TRANSPORTE { get; set; }
        public string DOC_TRANSPORTE { get; set; }
        public string FORWARDER { get; set; }
        public string LUGAR_DE_GIRO { get; set; }
        public string Tipo_De_Embalaje { get; set; }
        public string CANTIDAD_BULTOS { get; set; }
        public string PESO_BRUTO_BULTOS { get; set; }
        public string NRO_DE_CONTENEDOR { get; set; }
        public string CONDICION_DE_LA_CARGA { get; set; }
        public DateTime? FECHA_READY { get; set; }
        public DateTime? FECHA_OFICIALIZACION { get; set; }
        public string MOTIVOS_DE_DEMORA_EN_LA_OFICIALIZACION { get; set; }
        public string DESPACHO { get; set; }
        public string CANAL { get; set; }
        public DateTime? FECHA_DE_LIBERACION { get; set; }
        public string MOTIVOS_DE_DEMORA_EN_LIBERACION { get; set; }
        public string VALOR_DERECHOS_DE_IMPORTACION { get; set; }
        public string VALOR_TASA_DE_ESTADISTICA { get; set; }
        public string VALOR_DE_IMPUESTOS_INTERNOS { get; set; }
        public string VALOR_DE_GASTOS_LOCALES { get; set; }
        public string VALOR_DE_OTROS_GASTOS { get; set; }
        public string ESTADO_DIGITALIZACION { get; set; }
        public DateTime? FECHA_DIGITALIZACION { get; set; }
        public DateTime? FECHA_DE_FACTURACION_DRAVARIO { get; set; }
        public string NRO_DE_FACTURA_DRAVARIO { get; set; }
        public Int32? OBSERVACIONES { get; set; }
        public string NombreOperacion { get; set; }
        public DateTime? FechaVencimientoForzoso { get; set; }
        /// <summary>
        /// FechaLimite is the only non-nullable date in this class, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FechaLimite { get; set; }
        public Int32? FlagOficializado { get; set; }
        /// <summary>
        /// Each day counter is a nullable int for one span: arrival to ready, ready to
        /// officialisation, officialisation to release, arrival to officialisation, and arrival to
        /// release. Nothing here computes them.
        /// </summary>
        public int? CONTADOR_DE_DIAS_ARRIBO_A_READY { get; set; }
        public int? CONTADOR_DE_DIAS_READY_A_OFICIALIZACION { get; set; }
        public int? CONTADOR_DE_DIAS_OFICIALIZACION_A_LIBERACION { get; set; }
        public int? CONTADOR_DE_DIAS_ARRIBO_A_OFICIALIZACION { get; set; }
        public int? CONTADOR_DE_DIAS_ARRIBO_A_LIBERACION { get; set; }
        public string Empresa { get; set; }
        public string Sucursal { get; set; }
        /// <summary>
        /// CuitImpoExpo and CuitDespachante form the same pair that keys Alritro_Home and
        /// Alritro_Home_Alertas.
        /// </summary>
        public string CuitImpoExpo { get; set; }
        public string CARGO_WISE { get; set; }
        public string CuitDespachante { get; set; }
        public DateTime? TransferidoDespacho { get; set; }
        public string SubRegimen { get; set; }
        public string TipoOperacion { get; set; }
        /// <summary>
        /// Estado is a number and EstadoDescripcion is separate text; nothing here keeps the two
        /// consistent.
        /// </summary>
        public Int32? Estado { get; set; }
        public string EstadoDescripcion { get; set; }
        /// <summary>
        /// The WebUtils_ fields record the creation and modification time, user and application,
        /// and both timestamps are nullable.
        /// </summary>
        public DateTime? WebUtils_FechaCreacionRegistro { get; set; }
        public DateTime? WebUtils_FechaActualizacionRegistro { get; set; }
        public string WebUtils_Usuario_Creacion { get; set; }
        public string WebUtils_Usuario_Modificacion { get; set; }
        public string WebUtils_Aplicacion_Creacion { get; set; }
        public string WebUtils_Aplicacion_Modificacion { get; set; }
    }
}
