// Stand-in for the maker's utility library Alpha.Utilidades.General (not served anywhere):
// SqlUtils inserts and updates a model through Dapper, its columns chosen by SqlAttribute;
// the table is the class's name unless one is given.
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Alpha.Utilidades.General.Entidades.Atributos.SQL;
using Dapper;

namespace Alpha.Utilidades.General.BaseDatos.SQL
{
    public static class SqlUtils
    {
        /// <summary>
        /// Inserta el objeto. Con ValidarExiste no inserta si hay una fila con iguales propiedades WhereExiste;
        /// con ActualizarSiExiste actualiza esa fila en sus propiedades Actualizable.
        /// Los tres últimos argumentos del fabricante (todos los llamadores pasan null o false) no se usan aquí.
        /// </summary>
        /// <returns>Cantidad de registros escritos.</returns>
        public static int Insertar<T>(this T Objeto, string ConnectionString, string Tabla = null, bool? ValidarExiste = null, bool? ActualizarSiExiste = null,
                                      object Reservado1 = null, bool Reservado2 = false, object Reservado3 = null)
        {
            Tabla = Tabla ?? Objeto.GetType().Name;
            using (var Conexion = new SqlConnection(ConnectionString))
            {
                if (ValidarExiste == true || ActualizarSiExiste == true)
                {
                    string Donde = Unir(Objeto, A => A.WhereExiste, " and ");
                    if (Conexion.ExecuteScalar<int>("select count(*) from " + Tabla + " where " + Donde, Objeto) > 0)
                    {
                        return ActualizarSiExiste == true ? Conexion.Execute("update " + Tabla + " set " + Unir(Objeto, A => A.Actualizable, ", ") + " where " + Donde, Objeto) : 0;
                    }
                }
                var Columnas = Propiedades(Objeto, A => A.Insert);
                return Conexion.Execute("insert into " + Tabla + " (" + string.Join(", ", Columnas) + ") values (@" + string.Join(", @", Columnas) + ")", Objeto);
            }
        }

        /// <summary>Actualiza las propiedades Actualizable de la fila cuyas propiedades WhereUpdate coinciden.</summary>
        /// <returns>Cantidad de registros actualizados.</returns>
        public static int Modificar<T>(T Objeto, string ConnectionString, string Tabla = null)
        {
            using (var Conexion = new SqlConnection(ConnectionString))
            {
                return Conexion.Execute("update " + (Tabla ?? Objeto.GetType().Name) + " set " + Unir(Objeto, A => A.Actualizable, ", ") + " where " + Unir(Objeto, A => A.WhereUpdate, " and "), Objeto);
            }
        }

        private static List<string> Propiedades(object Objeto, Func<SqlAttribute, bool> Condicion)
        {
            return Objeto.GetType().GetProperties().Where(P => Condicion(P.GetCustomAttribute<SqlAttribute>() ?? new SqlAttribute())).Select(P => P.Name).ToList();
        }

        private static string Unir(object Objeto, Func<SqlAttribute, bool> Condicion, string Separador)
        {
            return string.Join(Separador, Propiedades(Objeto, Condicion).Select(P => P + " = @" + P));
        }
    }
}
