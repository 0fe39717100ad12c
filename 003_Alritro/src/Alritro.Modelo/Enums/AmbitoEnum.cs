/*
 * Numbers two scopes: Importacion as 1, Exportacion implicitly as 2.
 */
namespace Alritro.Modelo.Enums
{
    public enum AmbitoEnum
    {
        Importacion = 1,
        Exportacion
    }
}
