/*
 * Nine states numbered 1 to 9; CarpetaLista converts EstadoID through it.
 */
namespace Alritro.Modelo.Enums
{
    public enum EstadoAlritroEnum
    {
        Alta = 1,
        Oficializada,
        EnAduana,
        Liberada,
        Facturada,
        Finalizada,
        Archivada,
        ANULADA,
        OCULTA
    }

}
