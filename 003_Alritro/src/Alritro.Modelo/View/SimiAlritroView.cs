/*
 * One SIMI entry: its declaration number and a nullable officialisation date.
 */
using System;

namespace Alritro.Modelo.View
{
    public class SimiAlritroView
    {
        public string NroDespacho { get; set; }
        public DateTime? FechaOficializacion { get; set; }
    }
}
