/*
 * A plain pair of a numeric ID and a Nombre, with no attributes or logic.
 */
namespace Alritro.Modelo.Model
{
    public class Alritro_Estado
    {
        public int ID { get; set; }
        public string Nombre { get; set; }
    }
}
