/*
 * Provides helpers for tests that share one database, named by ConnectionString.Despachos. Crear
 * deletes alritro-test.db and rebuilds the schema from Alritro.sql. Insertar writes each row
 * through SqlUtils.Insertar, and Valor runs a scalar query. Test parallelization is disabled
 * because every test rebuilds this same file.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using Alpha.Utilidades.General.BaseDatos.SQL;
using Alritro.Datos;
using Dapper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Alritro.Tests
{
    /// <summary>Base nueva, hecha con el archivo de esquema de 001_Datos, para cada prueba.</summary>
    public static class BaseDePrueba
    {
        /// <summary>
        /// Read once per run, so every test builds its dates from the same midnight even if a run
        /// crosses into the next day.
        /// </summary>
        public static readonly DateTime Hoy = DateTime.Today;

        public static void Crear()
        {
            File.Delete("alritro-test.db");
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                Conexion.Execute(File.ReadAllText("Alritro.sql"));
            }
        }

        public static void Insertar(string Tabla, params object[] Filas)
        {
            foreach (var Fila in Filas)
            {
                // A null Tabla makes SqlUtils use the row's class name as the table. Anonymous
                // rows therefore need an explicit table name.
                SqlUtils.Insertar(Fila, ConnectionString.Despachos(), Tabla);
            }
        }

        public static T Valor<T>(string Consulta)
        {
            using (var Conexion = new SqlConnection(ConnectionString.Despachos()))
            {
                return Conexion.ExecuteScalar<T>(Consulta);
            }
        }
    }
}
