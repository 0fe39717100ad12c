/*
 * Reads and writes dispatch tracking data in SQL Server through Dapper. It covers single-record
 * lookups, inserts and updates of Despacho_Seguimiento rows, paged and filtered listings over
 * Despacho_Seguimiento_CarpetaAlritro, alert listings built from per-user configuration, and a
 * summary of counts. Every method opens its own SqlConnection from ConnectionString.Despachos()
 * and disposes it before returning, so no connection or other state is shared between calls.
 * ObtenerAlertas turns a user's enabled alert flags into historic-state filters for Seleccionar,
 * and Seleccionar uses ObtenerFiltroEstado for current-state filters. ObtenerResumen combines
 * counts from Alritro_HomeDA and Alritro_Home_AlertasDA, gated by the same per-user flags.
 */
using Dapper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Alpha.Utilidades.General;
using Alritro.Modelo.Model;
using Alritro.Modelo.Enums;
using Alritro.Modelo.View;

namespace Alritro.Datos.DA
{
    /// <summary>
    /// A static class with no fields; each method is independent and can be called in any order.
    /// </summary>
    public static class DespachoDA
    {
        /// <summary>
        /// Returns the first non-annulled, non-hidden view row for the given folder, or null when
        /// none matches. Only Carpeta is sent as a parameter; the two excluded state ids are
        /// written into the SQL text as integer literals from the enum. There is no ORDER BY, so if
        /// several rows share the folder, the database decides which one comes first.
        /// </summary>
        public static DespachoAlritroView SeleccionarPorCarpeta(string Carpeta)
        {
            // The column aliases must match DespachoAlritroView property names, because Dapper
            // maps columns to properties by name; renaming an alias silently leaves that property
            // at its default.
            string Consulta = $@"Select Despacho_Seguimiento_CarpetaAlritro.NroDespacho as NroDespacho,
                                Despacho_Seguimiento_CarpetaAlritro.Carpeta as IdentificadorPropio,
                                Despacho_Seguimiento_CarpetaAlritro.NroReferenciaInterna as Referencia,
                                Despacho_Seguimiento_CarpetaAlritro.Canal,
                                Despacho_Seguimiento_CarpetaAlritro.EstadoID,
                                Despacho_Seguimiento_CarpetaAlritro.NroDespachoSIMI as NroDespachoSIMI,
                                Despacho_Seguimiento_CarpetaAlritro.Ambito as AmbitoID,
                                Despacho_Seguimiento_CarpetaAlritro.FechaCumplido,
                                Despacho_Seguimiento_CarpetaAlritro.FechaRegistracionCumplido,
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAlta as FechaEstadoAlritroALTA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializada as FechaEstadoAlritroOFICIALIZADA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializadaSIMI as FechaEstadoAlritroOFICIALIZADA_SIMI, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAduana as FechaEstadoAlritroADUANA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoLiberada as FechaEstadoAlritroLIBERADA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFacturada as FechaEstadoAlritroFACTURADA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFinalizada as FechaEstadoAlritroFINALIZADA, 
                                Despacho_Seguimiento_CarpetaAlritro.FechaEstadoMaxima 
                                from Despacho_Seguimiento_CarpetaAlritro 
                                where Carpeta = @Carpeta and Despacho_Seguimiento_CarpetaAlritro.EstadoID <> {(Int32)EstadoAlritroEnum.ANULADA} and Despacho_Seguimiento_CarpetaAlritro.EstadoID <> {(Int32)EstadoAlritroEnum.OCULTA}";
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                var Resultado = Conexion.Query<DespachoAlritroView>(Consulta, new { Carpeta }).FirstOrDefault();
                return Resultado;
            }
        }
        /// <summary>
        /// Loads one Despacho_Seguimiento row by Id, or returns null if there is none. SELECT * is
        /// mapped by column name, so columns without a matching property are ignored.
        /// </summary>
        public static Despacho_Seguimiento ObtenerDespachoSeguimiento(int Id)
        {
            using (IDbConnection conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                var Consulta = "SELECT * FROM Despacho_Seguimiento WHERE Id=@Id";
                var resultado = conexion.Query<Despacho_Seguimiento>(Consulta, new { Id }).FirstOrDefault();
                return resultado;
            }
        }
        /// <summary>
        /// The SQL text comes entirely from GenericSqlUtils.GenerateUpdateQuery, which compares the
        /// existing record with the new values. A blank result means there is nothing to run and
        /// returns -1, which callers can tell apart from 0 rows affected. Otherwise the number of
        /// affected rows is returned.
        /// </summary>
        public static int UpdateDespachoSeguimiento_OnlyDifferences(Despacho_Seguimiento ExistingOne, dynamic NewOne)
        {
            string query = GenericSqlUtils.GenerateUpdateQuery(ExistingOne, NewOne, "Despacho_Seguimiento");
            if (string.IsNullOrWhiteSpace(query))
                return -1;
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // The generated text is executed as is, with no parameter object, so any values
                // must already be embedded in it by the generator.
                var Resultado =
                    Conexion.Execute(query);
                return Resultado;
            }
        }
        /// <summary>
        /// Inserts into the named table using SQL built by GenericSqlUtils.GenerateInsertQuery. A
        /// blank query returns 0, the same value as an insert that affected no rows, so callers
        /// cannot tell those two cases apart from the result.
        /// </summary>
        public static int InsertarDynamic(string TableName, dynamic Obj)
        {
            string Query = GenericSqlUtils.GenerateInsertQuery(TableName, Obj);
            if (string.IsNullOrWhiteSpace(Query))
                return 0;
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                var Resultado = Conexion.Execute(Query);
                return Resultado;
            }
        }
        public static int InsertarDespachoSeguimiento(Despacho_Seguimiento Despacho)
        {
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // The column list and the VALUES list are matched by position, so they must keep
                // the same order and the same count.
                var Consulta = @"
                    INSERT INTO [Despacho_Seguimiento] 
                    (
                        [Id],
                        [CARPETA],
                        [FECHA_CREACION],
                        [CLIENTE],
                        [CODIGO_DORNENIA],
                        [VUESTRA_REFERENCIA],
                        [NRO_DE_FACTURA],
                        [VENDEDOR_COMPRADOR],
                        [ORIGEN],
                        [PROCEDENCIA],
                        [DECLARACION_A_CANCELAR],
                        [DESCRIPCION_MERCADERIA],
                        [CANTIDAD_UNIDADES],
                        [VALOR_UNITARIO_SIMI],
                        [MONTO_FOB_TOTAL],
                        [DIVISA_FOB_SIMI],
                        [CONDICION_VENTA_SIMI],
                        [FECHA_OFIC_SIMI],
                        [APROBACION_SIMI],
                        [FECHA_VTO_SIMI],
                        [ESTADO_SIMI],
                        [LNA],
                        [NRO_DE_LNA],
                        [FECHA_DE_ARRIBO],
                        [CONDICION_VENTA],
                        [MONTO_FOB],
                        [DIVISA_FOB],
                        [MEDIO_DE_TRANSPORTE],
                        [DOC_TRANSPORTE],
                        [FORWARDER],
                        [LUGAR_DE_GIRO],
                        [Tipo_De_Embalaje],
                        [CANTIDAD_BULTOS],
                        [PESO_BRUTO_BULTOS],
                        [NRO_DE_CONTENEDOR],
                        [CONDICION_DE_LA_CARGA],
                        [FECHA_READY],
                        [FECHA_OFICIALIZACION],
                        [MOTIVOS_DE_DEMORA_EN_LA_OFICIALIZACION],
                        [DESPACHO],
                        [CANAL],
                        [FECHA_DE_LIBERACION],
                        [MOTIVOS_DE_DEMORA_EN_LIBERACION],
                        [VALOR_DERECHOS_DE_IMPORTACION],
                        [VALOR_TASA_DE_ESTADISTICA],
                        [VALOR_DE_IMPUESTOS_INTERNOS],
                        [VALOR_DE_GASTOS_LOCALES],
                        [VALOR_DE_OTROS_GASTOS],
                        [ESTADO_DIGITALIZACION],
                        [FECHA_DIGITALIZACION],
                        [FECHA_DE_FACTURACION_DRAVARIO],
                        [NRO_DE_FACTURA_DRAVARIO],
                        [OBSERVACIONES],
                        [NombreOperacion],
                        [FechaVencimientoForzoso],
                        [FechaLimite],
                        [FlagOficializado],
                        [CONTADOR_DE_DIAS_ARRIBO_A_READY],
                        [CONTADOR_DE_DIAS_READY_A_OFICIALIZACION],
                        [CONTADOR_DE_DIAS_OFICIALIZACION_A_LIBERACION],
                        [CONTADOR_DE_DIAS_ARRIBO_A_OFICIALIZACION],
                        [CONTADOR_DE_DIAS_ARRIBO_A_LIBERACION],
                        [Empresa],
                        [Sucursal],
                        [CuitImpoExpo],
                        [CARGO_WISE],
                        [CuitDespachante],
                        [TransferidoDespacho],
                        [SubRegimen],
                        [TipoOperacion],
                        [Estado],
                        [EstadoDescripcion],
                        [WebUtils_FechaCreacionRegistro],
                        [WebUtils_FechaActualizacionRegistro],
                        [WebUtils_Usuario_Creacion],
                        [WebUtils_Usuario_Modificacion],
                        [WebUtils_Aplicacion_Creacion],
                        [WebUtils_Aplicacion_Modificacion]
                    ) 
                    VALUES 
                    (
                        @Id,
                        @CARPETA,
                        @FECHA_CREACION,
                        @CLIENTE,
                        @CODIGO_DORNENIA,
                        @VUESTRA_REFERENCIA,
                        @NRO_DE_FACTURA,
                        @VENDEDOR_COMPRADOR,
                        @ORIGEN,
                        @PROCEDENCIA,
                        @DECLARACION_A_CANCELAR,
                        @DESCRIPCION_MERCADERIA,
                        @CANTIDAD_UNIDADES,
                        @VALOR_UNITARIO_SIMI,
                        @MONTO_FOB_TOTAL,
                        @DIVISA_FOB_SIMI,
                        @CONDICION_VENTA_SIMI,
                        @FECHA_OFIC_SIMI,
                        @APROBACION_SIMI,
                        @FECHA_VTO_SIMI,
                        @ESTADO_SIMI,
                        @LNA,
                        @NRO_DE_LNA,
                        @FECHA_DE_ARRIBO,
                        @CONDICION_VENTA,
                        @MONTO_FOB,
                        @DIVISA_FOB,
                        @MEDIO_DE_TRANSPORTE,
                        @DOC_TRANSPORTE,
                        @FORWARDER,
                        @LUGAR_DE_GIRO,
                        @Tipo_De_Embalaje,
                        @CANTIDAD_BULTOS,
                        @PESO_BRUTO_BULTOS,
                        @NRO_DE_CONTENEDOR,
                        @CONDICION_DE_LA_CARGA,
                        @FECHA_READY,
                        @FECHA_OFICIALIZACION,
                        @MOTIVOS_DE_DEMORA_EN_LA_OFICIALIZACION,
                        @DESPACHO,
                        @CANAL,
                        @FECHA_DE_LIBERACION,
                        @MOTIVOS_DE_DEMORA_EN_LIBERACION,
                        @VALOR_DERECHOS_DE_IMPORTACION,
                        @VALOR_TASA_DE_ESTADISTICA,
                        @VALOR_DE_IMPUESTOS_INTERNOS,
                        @VALOR_DE_GASTOS_LOCALES,
                        @VALOR_DE_OTROS_GASTOS,
                        @ESTADO_DIGITALIZACION,
                        @FECHA_DIGITALIZACION,
                        @FECHA_DE_FACTURACION_DRAVARIO,
                        @NRO_DE_FACTURA_DRAVARIO,
                        @OBSERVACIONES,
                        @NombreOperacion,
                        @FechaVencimientoForzoso,
                        @FechaLimite,
                        @FlagOficializado,
                        @CONTADOR_DE_DIAS_ARRIBO_A_READY,
                        @CONTADOR_DE_DIAS_READY_A_OFICIALIZACION,
                        @CONTADOR_DE_DIAS_OFICIALIZACION_A_LIBERACION,
                        @CONTADOR_DE_DIAS_ARRIBO_A_OFICIALIZACION,
                        @CONTADOR_DE_DIAS_ARRIBO_A_LIBERACION,
                        @Empresa,
                        @Sucursal,
                        @CuitImpoExpo,
                        @CARGO_WISE,
                        @CuitDespachante,
                        @TransferidoDespacho,
                        @SubRegimen,
                        @TipoOperacion,
                        @Estado,
                        @EstadoDescripcion,
                        @WebUtils_FechaCreacionRegistro,
                        @WebUtils_FechaActualizacionRegistro,
                        @WebUtils_Usuario_Creacion,
                        @WebUtils_Usuario_Modificacion,
                        @WebUtils_Aplicacion_Creacion,
                        @WebUtils_Aplicacion_Modificacion
                    );
                ";

                var Resultado = Conexion.Execute(Consulta, Despacho);
                return Resultado;
            }
        }
        /// <summary>
        /// Returns one page of tracking rows that the caller may see, filtered by CUITs, current or
        /// historic states, a free-text operation search, scope and start dates. Pagina is 1-based:
        /// with Pagina 3 and CantidadPorPagina 20, OFFSET is (3-1)*20 = 40, so rows 41 to 60 are
        /// returned. Pagina 0 would make the offset negative, which SQL Server rejects. Null CUIT
        /// lists throw on Count.
        /// </summary>
        public static List<DespachoAlritroView> Seleccionar(int Pagina, int CantidadPorPagina, List<string> CuitsDespachantes, List<string> CuitsImpoExpo, List<Int32> EstadosAlritroID = null, List<Int32> EstadosAlritroHistoricosID = null, string Operacion = null, int? AmbitoID = null, DateTime? FechaDesdeAlta_Impo = null, DateTime? FechaDesdeAlta_Expo = null)
        {
            // An empty CUIT list would produce "in ()", which is invalid SQL, so the method
            // returns an empty page and does not query at all.
            if (CuitsDespachantes.Count == 0 || CuitsImpoExpo.Count == 0)
                return new List<DespachoAlritroView>();
            // CUIT lists cannot be passed as one Dapper parameter in this query form, so they are
            // inlined as quoted literals. Nulls become '' and single quotes are doubled. For
            // example, ["20-1", "O'B"] gives '20-1','O''B'.
            string CuitsDespachantesStr = "";
            foreach (var c in CuitsDespachantes)
            {
                if (CuitsDespachantesStr != "")
                    CuitsDespachantesStr += ",";
                CuitsDespachantesStr += "\'" + (c ?? "").Replace("'", "''") + "\'";
            }
            string CuitsImpoExpoStr = "";
            foreach (var c in CuitsImpoExpo)
            {
                if (CuitsImpoExpoStr != "")
                    CuitsImpoExpoStr += ",";
                CuitsImpoExpoStr += "\'" + (c ?? "").Replace("'", "''") + "\'";
            }
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                // The current time is read once, so every @Hoy comparison in one query uses the
                // same date. Hoy is Ahora.Date, which is midnight local time today, and "> @Hoy"
                // leaves out a timestamp of exactly 00:00:00.
                DateTime Ahora = DateTime.Now;
                // The inner join to Alritro_Estado supplies the Orden column used for sorting, and
                // it drops rows whose EstadoID has no match there. Only import and export scopes
                // pass the Ambito predicate. A null start date removes the lower bound for that
                // scope. @Operacion does a substring LIKE on folder or internal reference, and a
                // null value turns the search off.
                string Consulta =
                    $@"Select Despacho_Seguimiento_CarpetaAlritro.NroDespacho as NroDespacho,
                    Despacho_Seguimiento_CarpetaAlritro.Carpeta as IdentificadorPropio,
                    Despacho_Seguimiento_CarpetaAlritro.NroReferenciaInterna as Referencia,
                    Despacho_Seguimiento_CarpetaAlritro.Canal,
                    Despacho_Seguimiento_CarpetaAlritro.EstadoID,
                    Despacho_Seguimiento_CarpetaAlritro.NroDespachoSIMI as NroDespachoSIMI,
                    Despacho_Seguimiento_CarpetaAlritro.Ambito as AmbitoID,
                    Despacho_Seguimiento_CarpetaAlritro.FechaCumplido,
                    Despacho_Seguimiento_CarpetaAlritro.FechaRegistracionCumplido,
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAlta as FechaEstadoAlritroALTA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializada as FechaEstadoAlritroOFICIALIZADA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializadaSIMI as FechaEstadoAlritroOFICIALIZADA_SIMI, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAduana as FechaEstadoAlritroADUANA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoLiberada as FechaEstadoAlritroLIBERADA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFacturada as FechaEstadoAlritroFACTURADA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFinalizada as FechaEstadoAlritroFINALIZADA, 
                    Despacho_Seguimiento_CarpetaAlritro.FechaEstadoMaxima,
                    Despacho_Seguimiento_CarpetaAlritro.EstadoPSADID
                    from Despacho_Seguimiento_CarpetaAlritro 
                    join Alritro_Estado on Alritro_Estado.ID = Despacho_Seguimiento_CarpetaAlritro.EstadoID
                    where 
                     Despacho_Seguimiento_CarpetaAlritro.EstadoID <> {(Int32)EstadoAlritroEnum.ANULADA} and 
                    Despacho_Seguimiento_CarpetaAlritro.EstadoID <> {(Int32)EstadoAlritroEnum.OCULTA} and 
                    ((Despacho_Seguimiento_CarpetaAlritro.Ambito = {(Int32)AmbitoEnum.Importacion} and (@FechaDesdeAlta_Impo is null or FechaEstadoAlta >= @FechaDesdeAlta_Impo)) or 
                    (Despacho_Seguimiento_CarpetaAlritro.Ambito = {(Int32)AmbitoEnum.Exportacion} and (@FechaDesdeAlta_Expo is null or FechaEstadoAlta >= @FechaDesdeAlta_Expo))) and 
                                        Despacho_Seguimiento_CarpetaAlritro.CuitDespachante in ({CuitsDespachantesStr}) and 
                                        Despacho_Seguimiento_CarpetaAlritro.CuitImpoExpo in ({CuitsImpoExpoStr}) and 
                                        (@Operacion is null or Despacho_Seguimiento_CarpetaAlritro.Carpeta like '%' + @Operacion + '%' or Despacho_Seguimiento_CarpetaAlritro.NroReferenciaInterna like '%' + @Operacion + '%')
                     ";
                // Current-state filter: each requested id is cast to the enum and turned into an
                // EstadoID equality by ObtenerFiltroEstado. The pieces are joined with OR inside
                // one parenthesized AND group.
                if (EstadosAlritroID != null && EstadosAlritroID.Count > 0)
                {
                    Consulta += " and (";
                    Boolean EsElPrimero = true;
                    foreach (var EstadoID in EstadosAlritroID)
                    {
                        if (EsElPrimero)
                            EsElPrimero = false;
                        else
                            Consulta += " or ";
                        Consulta += ObtenerFiltroEstado((EstadoAlritroEnum)EstadoID);
                    }
                    Consulta += ")";
                }

                // Historic-state filter, made of two AND groups. The first group requires that the
                // date column for any requested state is set. The second, built in parallel in
                // FiltroFecha, requires one of those dates to be after today's midnight. For
                // [Alta, Liberada] the result is: and ((FechaEstadoAlta is not null) or
                // (FechaEstadoLiberada is not null)) and ((FechaEstadoAlta > @Hoy) or
                // (FechaEstadoLiberada > @Hoy)).
                if (EstadosAlritroHistoricosID != null && EstadosAlritroHistoricosID.Count > 0)
                {
                    // FiltroFecha must get the same " or " separators as Consulta so that both
                    // groups line up one-to-one, and it is appended only after the first group is
                    // closed.
                    string FiltroFecha = " and (";
                    Consulta += " and (";
                    Boolean EsElPrimero = true;
                    foreach (var EstadoID in EstadosAlritroHistoricosID)
                    {


                        if (EsElPrimero)
                            EsElPrimero = false;
                        else
                        {
                            Consulta += " or ";
                            FiltroFecha += " or ";
                        }

                        if (
                            EstadoID == (Int32)EstadoAlritroEnum.Alta
                        )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAlta is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAlta > @Hoy)";
                        }
                        else if
                            (
                                EstadoID == (Int32)EstadoAlritroEnum.Oficializada
                            )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializada is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoOficializada > @Hoy)";
                        }
                        else if
                            (
                                EstadoID == (Int32)EstadoAlritroEnum.EnAduana
                            )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAduana is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoAduana > @Hoy)";
                        }
                        else if
                            (
                                EstadoID == (Int32)EstadoAlritroEnum.Liberada
                            )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoLiberada is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoLiberada > @Hoy)";
                        }
                        else if
                            (
                                EstadoID == (Int32)EstadoAlritroEnum.Facturada
                            )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFacturada is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFacturada > @Hoy)";
                        }
                        else if
                            (
                                EstadoID == (Int32)EstadoAlritroEnum.Finalizada
                            )
                        {
                            Consulta += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFinalizada is not null)";
                            FiltroFecha += "(Despacho_Seguimiento_CarpetaAlritro.FechaEstadoFinalizada > @Hoy)";

                        }

                    }
                    Consulta += ")";
                    FiltroFecha += ")";
                    Consulta += FiltroFecha;
                }
                // A specific scope narrows results to import or export. A null or any other value
                // adds nothing, but the base Ambito predicate still limits rows to those two
                // scopes.
                if (AmbitoID == (Int32)AmbitoEnum.Importacion)
                    Consulta += $" and (Despacho_Seguimiento_CarpetaAlritro.Ambito = {(Int32)AmbitoEnum.Importacion})";
                else if (AmbitoID == (Int32)AmbitoEnum.Exportacion)
                    Consulta += $" and (Despacho_Seguimiento_CarpetaAlritro.Ambito = {(Int32)AmbitoEnum.Exportacion})";

                // SQL Server requires an ORDER BY for OFFSET/FETCH. Historic queries show the most
                // recently changed records first, by FechaEstadoMaxima; other queries follow the
                // configured Alritro_Estado.Orden.
                string OrderBy;
                if (EstadosAlritroHistoricosID != null && EstadosAlritroHistoricosID.Count > 0)
                    OrderBy = " ORDER BY Despacho_Seguimiento_CarpetaAlritro.FechaEstadoMaxima DESC ";
                else
                    OrderBy = "ORDER BY Alritro_Estado.Orden ASC";
                Consulta += $"{OrderBy} OFFSET(@Pagina - 1) * @CantidadPorPagina ROWS FETCH NEXT @CantidadPorPagina ROWS ONLY";
                // Every placeholder used anywhere in the built text (@Pagina, @CantidadPorPagina,
                // @Operacion, both start dates and @Hoy) must appear in this anonymous object, or
                // SQL Server fails on an undeclared variable.
                var Resultado = Conexion.Query<DespachoAlritroView>(Consulta, new { Pagina, CantidadPorPagina, Operacion, FechaDesdeAlta_Impo, FechaDesdeAlta_Expo, Hoy = Ahora.Date }).ToList();
                return Resultado;
            }
        }
        
        /// <summary>
        /// Returns a page of records that reached, after today's midnight, any state the user
        /// enabled alerts for in the given scope. If the user has no stored configuration, a new
        /// ConfiguracionView for that UserId is used instead. The enabled states are passed to
        /// Seleccionar as historic states, so results are sorted by FechaEstadoMaxima descending.
        /// </summary>
        public static List<DespachoAlritroView> ObtenerAlertas(int Pagina, int CantidadPorPagina, List<string> CuitsDespachantes, List<string> CuitsImpoExpo, int UserId, AmbitoEnum Ambito,DateTime? FechaDesdeAlta_Impo = null, DateTime? FechaDesdeAlta_Expo = null)
        {

            var Configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId);
            if (Configuracion == null)
            {
                Configuracion = new ConfiguracionView();
                Configuracion.UserId = UserId;
            }

            List<Int32> Estados = new List<Int32>();
            // Only the flags of the requested scope are read. A scope that is neither import nor
            // export leaves Estados empty.
            if (Ambito == AmbitoEnum.Importacion)
            {
                if (Configuracion.AlertaImpoAlta)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Alta);
                }
                if (Configuracion.AlertaImpoOficializada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Oficializada);
                }
                if (Configuracion.AlertaImpoAduana)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.EnAduana);
                }
                if (Configuracion.AlertaImpoLiberada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Liberada);
                }

                if (Configuracion.AlertaImpoFacturada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Facturada);
                }
                if (Configuracion.AlertaImpoFinalizada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Finalizada);
                }
            }
            else if (Ambito == AmbitoEnum.Exportacion)
            {

                if (Configuracion.AlertaExpoAlta)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Alta);
                }
                if (Configuracion.AlertaExpoOficializada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Oficializada);
                }
                if (Configuracion.AlertaExpoAduana)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.EnAduana);
                }
                if (Configuracion.AlertaExpoLiberada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Liberada);
                }

                if (Configuracion.AlertaExpoFacturada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Facturada);
                }
                if (Configuracion.AlertaExpoFinalizada)
                {
                    Estados.Add((Int32)EstadoAlritroEnum.Finalizada);
                }
            }
            // With no enabled states, Seleccionar is not called. Calling it without a state filter
            // would list every visible record, not just alerts, so an empty list is returned here.
            if (Estados.Count > 0)
            {
                var Resultado = Seleccionar(Pagina, CantidadPorPagina, CuitsDespachantes, CuitsImpoExpo, EstadosAlritroHistoricosID: Estados, AmbitoID: (Int32)Ambito, FechaDesdeAlta_Impo: FechaDesdeAlta_Impo, FechaDesdeAlta_Expo: FechaDesdeAlta_Expo);
                return Resultado;
            }
            else
            {
                return new List<DespachoAlritroView>();
            }
        }


        /// <summary>
        /// Lists the distinct pairs of Item.DeclaracionCancelar (exposed as NroDespacho) and
        /// FechaOficializacion for the items of one dispatch. The join keeps only items whose
        /// dispatch exists in Despacho. When nothing matches, the list is empty.
        /// </summary>
        public static List<SimiAlritroView> ObtenerSIMIS(string NroDespacho)
        {
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                string Consulta = "select distinct Item.DeclaracionCancelar as NroDespacho, FechaOficializacion from Item join Despacho on Despacho.NroDespacho = Item.NroDespacho where Item.NroDespacho = @NroDespacho";
                var Resultado = Conexion.Query<SimiAlritroView>(Consulta, new { NroDespacho }).ToList();
                return Resultado;
            }
        }



        /// <summary>
        /// Builds the summary. Scope totals and the archived total (archived imports plus archived
        /// exports) come from the home query. CantidadAlertas adds, for each enabled flag, the
        /// matching count summed over every row from Alritro_Home_AlertasDA since
        /// FechaDesdeAlertas. For example, with AlertaImpoAlta and AlertaExpoLiberada enabled, and
        /// rows (CantidadImpoAlta 2, CantidadExpoLiberada 1) and (3, 0), the result is 5 + 1 = 6.
        /// </summary>
        public static ResumenAlritroView ObtenerResumen(List<string> CuitsDespachantes, List<string> CuitsImpoExpo, int UserId, DateTime? FechaDesdeAlertas)
        {
            var Resumen = new ResumenAlritroView();
            var Home = Alritro_HomeDA.SeleccionarHome(CuitsDespachantes, CuitsImpoExpo);
            Resumen.CantidadExpos = Home.CantidadExpos;
            Resumen.CantidadImpos = Home.CantidadImpos;
            // The archived count merges both scopes into one number; the import and export counts
            // are kept separate.
            Resumen.CantidadArchivo = Home.CantidadArchivadasImpo + Home.CantidadArchivadasExpo;
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {


                // Without a stored configuration a default ConfiguracionView is used, so the alert
                // total depends only on that object's flag values.
                var Configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId);
                if (Configuracion == null)
                {
                    Configuracion = new ConfiguracionView();
                }
                // FechaDesde is passed by name, so the alert counts cover only the period the
                // caller chooses; that period is independent of the @Hoy cutoff used by
                // ObtenerAlertas.
                var AlertasEstados = Alritro_Home_AlertasDA.Seleccionar(CuitsDespachantes,CuitsImpoExpo,FechaDesde: FechaDesdeAlertas);
                if (Configuracion.AlertaImpoAlta)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoAlta);
                }
                if (Configuracion.AlertaExpoAlta)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoAlta);
                }

                if (Configuracion.AlertaImpoOficializada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoOficializada);
                }
                if (Configuracion.AlertaExpoOficializada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoOficializada);
                }
                if (Configuracion.AlertaImpoAduana)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoAduana);
                }
                if (Configuracion.AlertaExpoAduana)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoAduana);
                }
                
                if (Configuracion.AlertaImpoLiberada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoLiberada);
                }
                if (Configuracion.AlertaExpoLiberada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoLiberada);
                }

                if (Configuracion.AlertaImpoFacturada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoFacturada);
                }
                if (Configuracion.AlertaExpoFacturada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoFacturada);
                }
                if (Configuracion.AlertaImpoFinalizada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadImpoFinalizada);
                }
                if (Configuracion.AlertaExpoFinalizada)
                {
                    Resumen.CantidadAlertas += AlertasEstados.Sum(H => H.CantidadExpoFinalizada);
                }
            }
            return Resumen;
        }



        /// <summary>
        /// Maps a state to an EstadoID equality predicate that Seleccionar joins with OR. Archivada
        /// is supported here but has no date column in the historic filter. Any state not listed
        /// returns an empty string.
        /// </summary>
        public static string ObtenerFiltroEstado(EstadoAlritroEnum Estado)
        {
            if (Estado == EstadoAlritroEnum.Alta)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Alta})";
            if (Estado == EstadoAlritroEnum.Oficializada)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Oficializada})";
            if (Estado == EstadoAlritroEnum.EnAduana)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.EnAduana})";
            if (Estado == EstadoAlritroEnum.Liberada)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Liberada})";
            if (Estado == EstadoAlritroEnum.Facturada)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Facturada})";
            if (Estado == EstadoAlritroEnum.Finalizada)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Finalizada})";
            if (Estado == EstadoAlritroEnum.Archivada)
                return $"(Despacho_Seguimiento_CarpetaAlritro.EstadoID = {(Int32)EstadoAlritroEnum.Archivada})";
            return "";
        }
        /// <summary>
        /// Returns the official date of one dispatch. Because the query reads a nullable DateTime
        /// and uses FirstOrDefault, the result is null both when no row exists and when the stored
        /// date is null. If several rows share the number, the first one returned is used.
        /// </summary>
        public static DateTime? ObtenerFechaOficializacion(string NroDespacho)
        {
            using (IDbConnection Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                string Consulta = $@"Select FechaOficializacion from Despacho where NroDespacho = @NroDespacho";
                var Resultado = Conexion.Query<DateTime?>(Consulta, new { NroDespacho }).FirstOrDefault();
                return Resultado;
            }
        }
    }
}
