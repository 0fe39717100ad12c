/*
 * Stores one alert row: an ID flagged as identity and primary key, plus a date, Carpeta and state
 * ID that all share the WhereUpdate and WhereExiste flags.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;
using System;
using Alritro.Modelo.View;

namespace Alritro.Modelo.Model
{
    public class Alritro_Alerta
    {
        [SqlAttribute(Actualizable = false, Identidad = true, Insert = false, PK = true)]
        public int ID { get; set; }
        [SqlAttribute(WhereUpdate = true, WhereExiste = true)]
        public DateTime Fecha { get; set; }
        [SqlAttribute(WhereUpdate = true, WhereExiste = true)]
        public string Carpeta { get; set; }
        [SqlAttribute(WhereUpdate = true, WhereExiste = true)]
        public int EstadoID { get; set; }

        /// <summary>
        /// Copies the four stored fields into a new AlertaView; its Despacho stays the empty
        /// DespachoAlritroView its constructor creates, so callers must fill it separately.
        /// </summary>
        public AlertaView ToView()
        {
            return new AlertaView
            {
                ID = ID,
                Fecha = Fecha,
                Carpeta = Carpeta,
                EstadoID = EstadoID,
            };
        }
    }
}
