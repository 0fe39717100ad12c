// Stand-in for the maker's utility library Alpha.Utilidades.General (not served anywhere):
// LogsUtils writes each line to standard error.
using System;
using Alpha.Utilidades.General.Entidades.WebService.Enums;

namespace Alpha.Utilidades.General
{
    public static class LogsUtils
    {
        /// <summary>Los argumentos siguientes del fabricante (todos los llamadores pasan null) no se usan aquí.</summary>
        public static void Loguear(string Mensaje, TipoLogEnum Tipo, string Detalle = null, params object[] Otros)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + Tipo + "] " + Mensaje + (Detalle == null ? "" : Environment.NewLine + Detalle));
        }
    }
}
