namespace Alritro.Modelo.View
{
    /// <summary>
    /// Pair of CUITs. The same two names are used in Alritro_Home and Alritro_Home_Alertas.
    /// </summary>
    public class DespachanteImpoExpo
    {
        /// <summary>
        /// Cuit del despachante
        /// </summary>
        public string CuitDespachante { get; set; }
        /// <summary>
        /// Cuit de la empresa importadora o exportadora
        /// </summary>
        public string CuitImpoExpo { get; set; }
    }
}
