/*
 * Runs the Procesador jobs named on the command line, or every registered job when no name is
 * given, logging the start of each. It stops at the first unknown name or the first job that
 * throws, logs the problem and returns 1. It returns 0 only when every requested job finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alpha.Utilidades.General;
using Alpha.Utilidades.General.Entidades.WebService.Enums;
using Alritro.Servicio.Logica;

namespace Alritro.Servicio
{
    /// <summary>
    /// Tarea Programada diaria: corre los trabajos de Procesador nombrados en la línea de comandos, o todos en orden si no se nombra ninguno.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] Argumentos)
        {
            // Keys are the accepted command-line names, matched case-sensitively by the default
            // string comparer.
            var Trabajos = new Dictionary<string, Action>
            {
                { "ProcesarCarpetas", Procesador.ProcesarCarpetas },
                { "GenerarAlertas", Procesador.GenerarAlertas },
                { "ProcesarAlertas", Procesador.ProcesarAlertas },
                { "ProcesarHome", Procesador.ProcesarHome },
                { "EliminarAntiguos", Procesador.EliminarAntiguos }
            };
            // With arguments, only those jobs run, in the order given, and a repeated name runs
            // again.
            foreach (var Nombre in Argumentos.Length > 0 ? Argumentos : Trabajos.Keys.ToArray())
            {
                if (!Trabajos.ContainsKey(Nombre))
                {
                    LogsUtils.Loguear("Trabajo desconocido: " + Nombre + ". Trabajos: " + string.Join(", ", Trabajos.Keys), TipoLogEnum.Error);
                    // Jobs listed before the unknown name have already run, and later ones are
                    // skipped.
                    return 1;
                }
                try
                {
                    LogsUtils.Loguear("Inicio " + Nombre, TipoLogEnum.Información);
                    Trabajos[Nombre]();
                }
                catch (Exception ex)
                {
                    LogsUtils.Loguear(ex.Message, TipoLogEnum.Error, ex.ToString());
                    // A throwing job ends the run, so the remaining jobs never execute and the
                    // caller sees exit code 1.
                    return 1;
                }
            }
            return 0;
        }
    }
}
