using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using Dapper;
using Alritro.Modelo.Enums;
using Alritro.Modelo.Model;
using Alpha.Utilidades.General.BaseDatos;
using Alpha.Utilidades.General.BaseDatos.SQL;

namespace Alritro.Datos.DA
{
    /// <summary>
    /// Data access for Alritro_Alerta rows. Every method opens and disposes its own connection to
    /// the Despachos database.
    /// </summary>
    public static class Alritro_AlertaDA
    {
        /// <summary>
        /// Función que Selecciona de la DB las Alertas dados datos de paginacion, fecha, despachantes y estados.
        /// </summary>
        /// <param name="Pagina">Número de la pagina a la consultar.</param>
        /// <param name="CantidadPorPagina">Cantidad de datos que va a tener la pagina.</param>
        /// <param name="FechaDesde">FechaDesde a partir de cuando consultar de las alertas.</param>
        /// <param name="CuitsDespachantes">CuitDespachantes para filtrar las alertas.</param>
        /// <param name="EstadosID">IDs de los Estados para filtrar las alertas.</param>
        /// <returns>Lista de las Alertas filtradas</returns>
        public static List<Alritro_Alerta> Seleccionar(int Pagina, int CantidadPorPagina, DateTime FechaDesde, List<string> CuitsDespachantes,
                                                     List<string> CuitsImpoExpo, int Ambito, List<int> EstadosID)
        {
            // If any of the three filters is empty, an empty list is returned without querying,
            // because an empty "in ()" list is a SQL Server syntax error. None of the lists may be
            // null, since Count is read directly.
            if (EstadosID.Count > 0 && CuitsDespachantes.Count > 0 && CuitsImpoExpo.Count > 0)
            {
                using (var cn = new SqlConnection(ConnectionString.Despachos()))
                {
                    string cuitsDespachantesJoin = "";
                    foreach (var elem in CuitsDespachantes)
                    {
                        if (cuitsDespachantesJoin != "")
                        {
                            cuitsDespachantesJoin += ",";
                        }
                        // Each CUIT becomes a quoted literal with inner single quotes doubled, so
                        // O'X is sent as 'O''X'. A null element becomes the empty literal ''.
                        cuitsDespachantesJoin += "'" + elem?.Replace("'", "''") + "'";
                    }

                    string cuitsImpoExpoJoin = "";
                    foreach (var elem in CuitsImpoExpo)
                    {
                        if (cuitsImpoExpoJoin != "")
                        {
                            cuitsImpoExpoJoin += ",";
                        }
                        cuitsImpoExpoJoin += "'" + elem?.Replace("'", "''") + "'";
                    }

                    // The folder must not be ANULADA or OCULTA, while EstadosID filters the
                    // alert's own state. Pages are 1-based: Pagina 3 with CantidadPorPagina 20
                    // skips 40 rows and returns rows 41 to 60. A Pagina below 1 gives a negative
                    // OFFSET, which SQL Server rejects.
                    string query = "Select Alritro_Alerta.* from Alritro_Alerta " +
                                    " join Despacho_Seguimiento_CarpetaAlritro as D on D.Carpeta = Alritro_Alerta.Carpeta " +
                                    " where" +
                                    " Fecha >= @FechaDesde and " +
                                    " D.CuitDespachante in (" + cuitsDespachantesJoin + ") and D.CuitImpoExpo in (" + cuitsImpoExpoJoin + ") and " +
                                    " Ambito = @Ambito " +
                                    " and D.EstadoID <> " + (int)EstadoAlritroEnum.ANULADA +
                                    " and D.EstadoID <> " + (int)EstadoAlritroEnum.OCULTA +
                                    " and Alritro_Alerta.EstadoID in (" + string.Join(",", EstadosID) + ") " +
                                    " order by Alritro_Alerta.Fecha desc " +
                                    " OFFSET(@Pagina - 1) * @CantidadPorPagina ROWS FETCH NEXT @CantidadPorPagina ROWS ONLY";

                    return cn.Query<Alritro_Alerta>(query, new { Pagina, CantidadPorPagina, FechaDesde, Ambito }).ToList();
                }

            }
            else
            {
                return new List<Alritro_Alerta>();

            }
        }

        /// <summary>
        /// Función que Selecciona de la DB la alerta de una carpeta.
        /// </summary>
        /// <param name="Carpeta">Número de la carpeta a consultar</param>
        /// <returns>La alerta de la carpeta indicada.</returns>
        public static List<Alritro_Alerta> SeleccionarByCarpeta(string Carpeta)
        {
            using (var cn = new SqlConnection(ConnectionString.Despachos()))
            {
                // Returns every alert row for the folder, so the list may be empty or hold more
                // than one row.
                var query = "SELECT * FROM Alritro_Alerta WHERE Carpeta = @Carpeta";

                return cn.Query<Alritro_Alerta>(query, new { Carpeta }).ToList();
            }
        }

        /// <summary>
        /// Función que inserta en la DB una alerta.
        /// </summary>
        /// <param name="Alerta">Modelo a insertar en la db</param>
        /// <returns>Cantidad de registros insertados.</returns>
        public static int Insertar(Alritro_Alerta Alerta)
        {
            return SqlUtils.Insertar(Alerta, ConnectionString.Despachos(), null, true);
        }

        /// <summary>
        /// Función que actualiza el estado de una alerta de una carpeta.
        /// </summary>
        /// <param name="Alerta">Modelo de la Alerta con los datos nuevos.</param>
        /// <returns>Cantidad de registros actualizados en la DB.</returns>
        public static int ActualizarEstadoByCarpeta(Alritro_Alerta Alerta)
        {
            using (var cn = new SqlConnection(ConnectionString.Despachos()))
            {
                // Updates every alert of the folder, so the returned count can be 0 or greater
                // than 1.
                var query = "UPDATE Alritro_Alerta SET Fecha=@Fecha, EstadoID=@EstadoID  WHERE Carpeta = @Carpeta";

                return cn.Execute(query, new { Alerta.Fecha, Alerta.EstadoID, Alerta.Carpeta });
            }
        }
    }
}
