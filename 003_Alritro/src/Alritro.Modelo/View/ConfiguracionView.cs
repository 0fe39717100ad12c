/*
 * Holds one user's alert preferences: an ID flagged as identity, the UserId, twelve stage flags
 * (six Impo, six Expo), Nombre and Email.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;

namespace Alritro.Modelo.View
{
    public class ConfiguracionView
    {
        /// <summary>
        /// All twelve flags start true, so a newly built configuration opts in to every alert until
        /// a flag is set to false.
        /// </summary>
        public ConfiguracionView()
        {
            AlertaImpoAlta = true;
            AlertaImpoOficializada = true;
            AlertaImpoAduana = true;
            AlertaImpoLiberada = true;
            AlertaImpoFacturada = true;
            AlertaImpoFinalizada = true;
            AlertaExpoAlta = true;
            AlertaExpoOficializada = true;
            AlertaExpoAduana = true;
            AlertaExpoLiberada = true;
            AlertaExpoFacturada = true;
            AlertaExpoFinalizada = true;
        }

        /// <summary>
        /// ID carries WhereUpdate with Insert = false and Actualizable = false.
        /// </summary>
        [SqlAttribute(WhereUpdate = true, Actualizable = false, Identidad = true, Insert = false)]
        public int ID { get; set; }
        public int UserId { get; set; }
        public bool AlertaImpoAlta { get; set; }
        public bool AlertaImpoOficializada { get; set; }
        public bool AlertaImpoAduana { get; set; }
        public bool AlertaImpoLiberada { get; set; }
        public bool AlertaImpoFacturada { get; set; }
        public bool AlertaImpoFinalizada { get; set; }
        public bool AlertaExpoAlta { get; set; }
        public bool AlertaExpoOficializada { get; set; }
        public bool AlertaExpoAduana { get; set; }
        public bool AlertaExpoLiberada { get; set; }
        public bool AlertaExpoFacturada { get; set; }
        public bool AlertaExpoFinalizada { get; set; }
        public string Nombre { get; set; }
        public string Email { get; set; }
    }
}
