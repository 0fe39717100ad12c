namespace Alritro.Modelo.WebApi.Despachos
{
    public class Parametros_Despachos_PostSeguimiento
    {
        /// <summary>
        /// Despacho_Seguimiento is dynamic, so its shape is checked only at run time.
        /// </summary>
        public dynamic Despacho_Seguimiento { get; set; }
        public string ApiKey { get; set; }
    }
}
