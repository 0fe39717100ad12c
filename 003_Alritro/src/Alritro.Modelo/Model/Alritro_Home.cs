/*
 * Holds counts of expos, impos and archived items for one pair of CuitDespachante and
 * CuitImpoExpo. Only the two CUITs carry SqlAttribute flags; the counts carry none.
 */
using Alpha.Utilidades.General.Entidades.Atributos.SQL;

namespace Alritro.Modelo.Model
{
    public class Alritro_Home
    {
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true)]
        public string CuitDespachante { get; set; }
        [SqlAttribute(Actualizable = false, Identidad = true, WhereUpdate = true)]
        public string CuitImpoExpo { get; set; }
        public int CantidadExpos { get; set; }
        public int CantidadImpos { get; set; }
        /// <summary>
        /// CantidadArchivadas is stored apart from the Impo and Expo archived counts, and nothing
        /// here keeps it equal to their sum.
        /// </summary>
        public int CantidadArchivadas { get; set; }
        public int CantidadArchivadasImpo { get; set; }
        public int CantidadArchivadasExpo { get; set; }
    }
}
