/*
 * Keeps a per-pair summary of folder counts in the Alritro_Home table and reads it back.
 * CalcularHome pairs every distinct despachante CUIT with every distinct impo/expo CUIT found in
 * Despacho_Seguimiento rows for 'ALRITRO'. For each pair it recounts five figures from
 * Despacho_Seguimiento_CarpetaAlritro, then inserts or updates the pair's Alritro_Home row.
 * SeleccionarHome does not count anything itself: it only adds up the stored rows. Its result
 * therefore reflects the last CalcularHome run.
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
    public static class Alritro_HomeDA
    {
        public static HomeView SeleccionarHome(List<string> CuitsDespachantes, List<string> CuitsImpoExpo)
        {
            using (var Connection = new SqlConnection(ConnectionString.Despachos()))
            {
                var Home = new HomeView();

                var ListadoHomes = Connection.Query<Alritro_Home>("Select * from Alritro_Home where CuitDespachante in @CuitsDespachantes and CuitImpoExpo in @CuitsImpoExpo", new { CuitsDespachantes, CuitsImpoExpo }).ToList();
                // Adds each counter field by field across all matching pairs. For example, two
                // rows with CantidadImpos 3 and 5 give a HomeView with CantidadImpos 8.
                foreach(var Item in ListadoHomes)
                {
                    Home.CantidadExpos += Item.CantidadExpos;
                    Home.CantidadImpos += Item.CantidadImpos;
                    Home.CantidadArchivadas += Item.CantidadArchivadas;
                    Home.CantidadArchivadasImpo += Item.CantidadArchivadasImpo;
                    Home.CantidadArchivadasExpo += Item.CantidadArchivadasExpo;
                }

                return Home;
            }
        }

        /// <summary>
        /// Builds the full cross product of despachantes and empresas, so pairs that never appear
        /// together in Despacho_Seguimiento still get a row, with zero counts. One connection stays
        /// open for every lookup and count.
        /// </summary>
        public static void CalcularHome(DateTime FechaDesdeAlta_Impo, DateTime FechaDesdeAlta_Expo)
        {
            List<string> Despachantes;
            List<string> Empresas;
            using (var Connection = new SqlConnection(ConnectionString.Despachos()))
            {
                Despachantes = Connection.Query<string>("select distinct CuitDespachante from Despacho_Seguimiento where Empresa = 'ALRITRO'").ToList();
                Empresas = Connection.Query<string>("select distinct CuitImpoExpo from Despacho_Seguimiento where Empresa = 'ALRITRO'").ToList();

                foreach (var Despachante in Despachantes)
                {
                    foreach(var CuitImpoExpo in Empresas)
                    {
                        // Each pair has its own try block, so a failing pair is logged and the
                        // loop moves on to the next pair.
                        try
                        {
                            bool Alta = false;
                            // If several rows exist for the pair, only the first one returned is
                            // recalculated and saved.
                            var Home = Connection.Query<Alritro_Home>("Select * from Alritro_Home where CuitDespachante = @CuitDespachante and CuitImpoExpo = @CuitImpoExpo", new { CuitDespachante = Despachante, CuitImpoExpo }).FirstOrDefault();

                            // No stored row yet, so a new one is built with the pair's keys; Alta
                            // then selects insert instead of update below.
                            if (Home == null)
                            {
                                Alta = true;
                                Home = new Alritro_Home();
                                Home.CuitDespachante = Despachante;
                                Home.CuitImpoExpo = CuitImpoExpo;
                            }

                            // Counts active folders: it excludes the Archivada, ANULADA and OCULTA
                            // states and needs FechaEstadoAlta on or after the export cutoff. The
                            // enum values are pasted into the SQL as integers, while the CUITs and
                            // the date go in as parameters.
                            Home.CantidadExpos = Connection.Query<int>("Select count(*) from Despacho_Seguimiento_CarpetaAlritro as D where D.CuitDespachante = @CuitDespachante and D.CuitImpoExpo = @CuitImpoExpo and D.Ambito = " + ((int)AmbitoEnum.Exportacion).ToString() + " and D.EstadoID <> " + ((int)EstadoAlritroEnum.Archivada).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta and EstadoID <> " + ((int)EstadoAlritroEnum.ANULADA).ToString() + " and EstadoID <> " + ((int)EstadoAlritroEnum.OCULTA).ToString(), new { CuitDespachante = Despachante,CuitImpoExpo, FechaDesdeAlta = FechaDesdeAlta_Expo }).FirstOrDefault();
                            // Same as the export count, but for Importacion folders and using the
                            // import cutoff date.
                            Home.CantidadImpos = Connection.Query<int>("Select count(*) from Despacho_Seguimiento_CarpetaAlritro as D where D.CuitDespachante = @CuitDespachante and D.CuitImpoExpo = @CuitImpoExpo and D.Ambito = " + ((int)AmbitoEnum.Importacion).ToString() + " and D.EstadoID <> " + ((int)EstadoAlritroEnum.Archivada).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta and EstadoID <> " + ((int)EstadoAlritroEnum.ANULADA).ToString() + " and EstadoID <> " + ((int)EstadoAlritroEnum.OCULTA).ToString(), new { CuitDespachante = Despachante, CuitImpoExpo, FechaDesdeAlta = FechaDesdeAlta_Impo }).FirstOrDefault();
                            // Applies to each ambito its own cutoff, so for the same data this
                            // equals CantidadArchivadasImpo plus CantidadArchivadasExpo. Archived
                            // folders of any other Ambito value are not counted.
                            Home.CantidadArchivadas = Connection.Query<int>("Select count(*) from Despacho_Seguimiento_CarpetaAlritro as D where D.CuitDespachante = @CuitDespachante and D.CuitImpoExpo = @CuitImpoExpo and D.EstadoID = " + ((int)EstadoAlritroEnum.Archivada).ToString() + " and ((D.Ambito = " + ((int)AmbitoEnum.Importacion).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta_Impo) or (D.Ambito = " + ((int)AmbitoEnum.Exportacion).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta_Expo)) and EstadoID <> " + ((int)EstadoAlritroEnum.ANULADA).ToString() + " and EstadoID <> " + ((int)EstadoAlritroEnum.OCULTA).ToString(), new { CuitDespachante = Despachante, CuitImpoExpo, FechaDesdeAlta_Impo, FechaDesdeAlta_Expo }).FirstOrDefault();
                            Home.CantidadArchivadasImpo = Connection.Query<int>("Select count(*) from Despacho_Seguimiento_CarpetaAlritro as D where D.CuitDespachante = @CuitDespachante and D.CuitImpoExpo = @CuitImpoExpo and D.Ambito = " + ((int)AmbitoEnum.Importacion).ToString() + " and D.EstadoID = " + ((int)EstadoAlritroEnum.Archivada).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta and EstadoID <> " + ((int)EstadoAlritroEnum.ANULADA).ToString() + " and EstadoID <> " + ((int)EstadoAlritroEnum.OCULTA).ToString(), new { CuitDespachante = Despachante, CuitImpoExpo, FechaDesdeAlta = FechaDesdeAlta_Impo }).FirstOrDefault();
                            Home.CantidadArchivadasExpo = Connection.Query<int>("Select count(*) from Despacho_Seguimiento_CarpetaAlritro as D where D.CuitDespachante = @CuitDespachante and D.CuitImpoExpo = @CuitImpoExpo and D.Ambito = " + ((int)AmbitoEnum.Exportacion).ToString() + " and D.EstadoID = " + ((int)EstadoAlritroEnum.Archivada).ToString() + " and FechaEstadoAlta >= @FechaDesdeAlta and EstadoID <> " + ((int)EstadoAlritroEnum.ANULADA).ToString() + " and EstadoID <> " + ((int)EstadoAlritroEnum.OCULTA).ToString(), new { CuitDespachante = Despachante, CuitImpoExpo, FechaDesdeAlta = FechaDesdeAlta_Expo }).FirstOrDefault();

                            if (Alta)
                            {
                                SqlUtils.Insertar(Home, ConnectionString.Despachos());
                            }
                            else
                            {
                                SqlUtils.Modificar(Home, ConnectionString.Despachos());
                            }
                        }
                        catch (Exception ex)
                        {
                            // Logs the message and the full exception text; the pair's row stays
                            // as it was before this run.
                            LogsUtils.Loguear(ex.Message, Alpha.Utilidades.General.Entidades.WebService.Enums.TipoLogEnum.Error, ex.ToString());
                        }
                    }                    
                }
            }
        }
    }
}
