/*
 * Supplies the date bounds used by the logic layer. It gives rolling cutoffs counted back from the
 * current local time, and the list of calendar days of the current week up to today.
 */
using System;
using System.Collections.Generic;

namespace Alritro.Logica
{
    public static class FechasLogica
    {
        /// <summary>
        /// The cutoff keeps the current time of day. For example, at 10:30 it yields 10:30 ninety
        /// days earlier.
        /// </summary>
        public static DateTime ObtenerFechaDesdeDespachos_Expo()
        {
            return DateTime.Now.AddDays(-90);
        }

        public static DateTime ObtenerFechaDesdeDespachos_Impo()
        {
            return DateTime.Now.AddDays(-200);
        }

        /// <summary>
        /// Five days back from now. GenerarAlertas passes this to the query that picks which
        /// folders to check.
        /// </summary>
        public static DateTime ObtenerFechaDesdeAlertas()
        {
            return DateTime.Now.AddDays(-5);           
        }

        public static List<DateTime> ObtenerListaFechasAlertas()
        {
            List<DateTime> FechasAlertas = new List<DateTime>();
            // Rebuilds today at midnight so every returned date has no time part, unlike the
            // cutoffs above.
            DateTime hoy = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

            // Collects the days from Monday of the current week through today, with earlier days
            // in descending order and today last. For example, a Wednesday gives Tuesday, Monday,
            // Wednesday, and a Sunday gives seven dates: Saturday back to Monday, then Sunday.
            if (hoy.DayOfWeek == DayOfWeek.Monday)
            {
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Tuesday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Wednesday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy.AddDays(-2));
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Thursday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy.AddDays(-2));
                FechasAlertas.Add(hoy.AddDays(-3));
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Friday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy.AddDays(-2));
                FechasAlertas.Add(hoy.AddDays(-3));
                FechasAlertas.Add(hoy.AddDays(-4));
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Saturday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy.AddDays(-2));
                FechasAlertas.Add(hoy.AddDays(-3));
                FechasAlertas.Add(hoy.AddDays(-4));
                FechasAlertas.Add(hoy.AddDays(-5));
                FechasAlertas.Add(hoy);
            }
            else if (hoy.DayOfWeek == DayOfWeek.Sunday)
            {
                FechasAlertas.Add(hoy.AddDays(-1));
                FechasAlertas.Add(hoy.AddDays(-2));
                FechasAlertas.Add(hoy.AddDays(-3));
                FechasAlertas.Add(hoy.AddDays(-4));
                FechasAlertas.Add(hoy.AddDays(-5));
                FechasAlertas.Add(hoy.AddDays(-6));
                FechasAlertas.Add(hoy);
            }
            // Every DayOfWeek value has a branch, so the list always holds between one and seven
            // dates.
            return FechasAlertas;
        }
    }
}
