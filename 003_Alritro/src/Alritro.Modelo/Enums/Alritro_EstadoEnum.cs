/*
 * Lists nine states numbered 1 through 9, ALTA first and OCULTA last.
 */
namespace Alritro.Modelo.Enums
{
    public enum Alritro_EstadoEnum
    {
        ALTA = 1,
        OFICIALIZADA,
        ENADUANA,
        LIBERADA,
        FACTURADA,
        FINALIZADA,
        ARCHIVADA,
        ANULADA,
        OCULTA
    }

}
