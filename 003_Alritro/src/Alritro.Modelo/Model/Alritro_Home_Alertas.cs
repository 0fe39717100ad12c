/*
 * Stores one date's alert counts for a despachante and importer/exporter pair. Three key fields
 * carry WhereUpdate and WhereExiste, followed by six import counts and six export counts, one for
 * each stage: Alta, Oficializada, Aduana, Liberada, Facturada and Finalizada.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;
using System;

namespace Alritro.Modelo.Model
{
    public class Alritro_Home_Alertas
    {
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true, WhereExiste = true)]
        public string CuitDespachante { get; set; }
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true, WhereExiste = true)]
        public string CuitImpoExpo { get; set; }
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true, WhereExiste = true)]
        public DateTime Fecha { get; set; }
        /// <summary>
        /// The Impo and Expo groups list their stages in the same order as the AlertaImpo and
        /// AlertaExpo flags in ConfiguracionView.
        /// </summary>
        public int CantidadImpoAlta { get; set; }
        public int CantidadImpoOficializada { get; set; }
        public int CantidadImpoAduana { get; set; }
        public int CantidadImpoLiberada { get; set; }
        public int CantidadImpoFacturada { get; set; }
        public int CantidadImpoFinalizada { get; set; }
        public int CantidadExpoAlta { get; set; }
        public int CantidadExpoOficializada { get; set; }
        public int CantidadExpoAduana { get; set; }
        public int CantidadExpoLiberada { get; set; }
        public int CantidadExpoFacturada { get; set; }
        public int CantidadExpoFinalizada { get; set; }
    }
}
