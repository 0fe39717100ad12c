/*
 * Builds and reads dated alert snapshots in the Alritro_Home_Alertas table. CalcularAlertas takes
 * each distinct despachante/impo-expo pair that actually occurs in Despacho_Seguimiento for
 * 'ALRITRO'. For each requested date it inserts one row with twelve counts: six states for each of
 * two ambitos. Each count comes from ObtenerSQLCantidadAlertas. Seleccionar reads the stored rows
 * back. CantidadImpos and CantidadExpos add up only the columns that the user's configuration
 * turns on. Unlike the Home calculation, pairs come from combinations that exist, and rows are
 * only ever inserted.
 */
using Alpha.Utilidades.General;
using Alpha.Utilidades.General.BaseDatos.SQL;
using Dapper;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using Alritro.Modelo.View;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Alritro.Datos.DA
{
    public static class Alritro_Home_AlertasDA
    {
        public static List<Alritro_Home_Alertas> Seleccionar(List<string> CuitsDespachantes, List<string> CuitsImpoExpo, DateTime? FechaDesde = null)
        {
            using (var Connection = new SqlConnection(ConnectionString.Despachos()))
            {
                return Connection.Query<Alritro_Home_Alertas>("Select * from Alritro_Home_Alertas where CuitDespachante in @CuitsDespachantes and CuitImpoExpo in @CuitsImpoExpo and (@FechaDesde is null or Fecha >= @FechaDesde)", new { FechaDesde, CuitsDespachantes, CuitsImpoExpo }).ToList();
            }
        }

        /// <summary>
        /// The pair list is read on a short-lived connection that is closed before the loop. Each
        /// count then opens its own connection: for example, 10 pairs and 3 dates give 30 inserted
        /// rows and 360 count queries. There is no try block, so an exception ends the run and
        /// leaves the rows already inserted. Each call inserts new rows without looking up existing
        /// ones.
        /// </summary>
        public static void CalcularAlertas(List<DateTime> FechasAlertas)
        {
            List<DespachanteImpoExpo> Despachantes;
            using (var Connection = new SqlConnection(ConnectionString.Despachos()))
            {
                Despachantes = Connection.Query<DespachanteImpoExpo>("select distinct CuitDespachante,CuitImpoExpo from Despacho_Seguimiento where Empresa = 'ALRITRO'").ToList();
            }

            foreach(var Despachante in Despachantes)
            {
                foreach(var Fecha in FechasAlertas)
                {
                    // One snapshot row per pair and date; each state/ambito combination fills one
                    // column.
                    Alritro_Home_Alertas Alerta = new Alritro_Home_Alertas();
                    Alerta.CuitDespachante = Despachante.CuitDespachante;
                    Alerta.CuitImpoExpo = Despachante.CuitImpoExpo;
                    Alerta.Fecha = Fecha;
                    Alerta.CantidadImpoAlta = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.Alta, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadImpoOficializada = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.Oficializada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadImpoAduana = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.EnAduana, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadImpoLiberada = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.Liberada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadImpoFacturada = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.Facturada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadImpoFinalizada = ObtenerSQLCantidadAlertas(AmbitoEnum.Importacion, EstadoAlritroEnum.Finalizada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoAlta = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.Alta, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoOficializada = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.Oficializada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoAduana = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.EnAduana, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoLiberada = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.Liberada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoFacturada = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.Facturada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    Alerta.CantidadExpoFinalizada = ObtenerSQLCantidadAlertas(AmbitoEnum.Exportacion, EstadoAlritroEnum.Finalizada, Fecha, Despachante.CuitDespachante, Despachante.CuitImpoExpo);
                    SqlUtils.Insertar(Alerta, ConnectionString.Despachos(), null, null, true);
                }
            }
        }

        /// <summary>
        /// Fecha is reduced to its date, and the alert's timestamp is cast to a date. So a call
        /// with an afternoon time still matches every alert of that calendar day. The state filter
        /// uses the alert row's own EstadoID. The folder's current EstadoID only needs to be
        /// something other than ANULADA or OCULTA.
        /// </summary>
        public static int ObtenerSQLCantidadAlertas(AmbitoEnum Ambito, EstadoAlritroEnum Estado,DateTime Fecha, string CuitDespachante, string CuitImpoExpo)
        {
            string SQL = "Select count(*) from Alritro_Alerta " +
                                    " join Despacho_Seguimiento_CarpetaAlritro as D on D.Carpeta = Alritro_Alerta.Carpeta " +
                                    " where " +
                                    " D.Ambito = @Ambito " +
                                    " and " +
                                    " cast(Fecha as date) = @Dia " +
                                    " and " +
                                    " Alritro_Alerta.EstadoID = " + (int)Estado +
                                    " and " +
                                    " CuitDespachante = @CuitDespachante" +
                                    " and " +
                                    " CuitImpoExpo = @CuitImpoExpo" +
                                    " and " +
                                    " D.EstadoID <> " + (int)EstadoAlritroEnum.ANULADA +
                                    " and " +
                                    " D.EstadoID <> " + (int)EstadoAlritroEnum.OCULTA;


            using (var Connection = new SqlConnection(ConnectionString.Despachos()))
            {
                // count(*) without grouping always yields exactly one row, so First() has a value
                // to return. Dapper sends the Ambito enum as its underlying integer.
                return Connection.Query<int>(SQL, new
                {
                    Ambito,
                    Dia = Fecha.Date,
                    CuitDespachante,
                    CuitImpoExpo
                }).First();
            }
        }

        /// <summary>
        /// Sums the import columns over every stored snapshot since FechaDesdeAlertas, so each
        /// stored date adds to the total. With no stored configuration, a default ConfiguracionView
        /// supplies the flags. Example: rows with CantidadImpoAlta 2 and 4 and CantidadImpoAduana 1
        /// and 0, with only those two flags on, give 2+4+1+0 = 7.
        /// </summary>
        public static int CantidadImpos(int UserId, List<string> CuitsDespachantes, List<string> CuitsImpoExpo, DateTime FechaDesdeAlertas)
        {
            int Cantidad = 0;

            List<Alritro_Home_Alertas> Alertas = Seleccionar(CuitsDespachantes, CuitsImpoExpo, FechaDesdeAlertas);
            var Configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId);
            if (Configuracion == null)
            {
                Configuracion = new ConfiguracionView();
            }

            if (Configuracion.AlertaImpoAlta)
            {
                Cantidad += Alertas.Sum(H=> H.CantidadImpoAlta);
            }

            if (Configuracion.AlertaImpoOficializada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadImpoOficializada);
            }

            if (Configuracion.AlertaImpoAduana)
            {
                Cantidad += Alertas.Sum(H => H.CantidadImpoAduana);
            }

            if (Configuracion.AlertaImpoLiberada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadImpoLiberada);
            }

            if (Configuracion.AlertaImpoFacturada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadImpoFacturada);
            }

            if (Configuracion.AlertaImpoFinalizada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadImpoFinalizada);
            }

            return Cantidad;
        }

        /// <summary>
        /// Mirrors CantidadImpos for the export columns and AlertaExpo flags. Each method loads the
        /// snapshots and the configuration itself, so calling both repeats those reads.
        /// </summary>
        public static int CantidadExpos(int UserId, List<string> CuitsDespachantes, List<string> CuitsImpoExpo, DateTime FechaDesdeAlertas)
        {
            int Cantidad = 0;

            List<Alritro_Home_Alertas> Alertas = Seleccionar(CuitsDespachantes, CuitsImpoExpo, FechaDesdeAlertas);
            var Configuracion = ConfiguracionDA.ObtenerConfiguracion(UserId);
            if (Configuracion == null)
            {
                Configuracion = new ConfiguracionView();
            }

            if (Configuracion.AlertaExpoAlta)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoAlta);
            }

            if (Configuracion.AlertaExpoOficializada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoOficializada);
            }

            if (Configuracion.AlertaExpoAduana)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoAduana);
            }

            if (Configuracion.AlertaExpoLiberada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoLiberada);
            }

            if (Configuracion.AlertaExpoFacturada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoFacturada);
            }

            if (Configuracion.AlertaExpoFinalizada)
            {
                Cantidad += Alertas.Sum(H => H.CantidadExpoFinalizada);
            }

            return Cantidad;
        }
    }
}
