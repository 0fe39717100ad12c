// Stand-in for the maker's utility library Alpha.Utilidades.General (not served anywhere):
// only the attributes and types that Alritro's files use.
using System;

namespace Alpha.Utilidades.General.Entidades.Atributos.SQL
{
    [AttributeUsage(AttributeTargets.Property)]
    public class SqlAttribute : Attribute
    {
        public bool Actualizable { get; set; } = true;
        public bool Identidad { get; set; }
        public bool Insert { get; set; } = true;
        public bool PK { get; set; }
        public bool WhereUpdate { get; set; }
        public bool WhereExiste { get; set; }
    }
}

namespace Alpha.Utilidades.General.Entidades.Atributos.WebUtils
{
    [AttributeUsage(AttributeTargets.Property)]
    public class WebUtilsListaAtributo : Attribute
    {
        public int Orden { get; set; }
        public bool EsIdentificador { get; set; }
        public bool MostrarEnLista { get; set; }
        public bool Filtro { get; set; }
        public string NombreColumna { get; set; }
        public string Grupo { get; set; }
        public bool MostrarNombreEnValor { get; set; }
        public bool MostrarSoloSiTieneValor { get; set; }
    }
}

namespace Alpha.Utilidades.General.Entidades.WebUtils
{
    /// <summary>Fila de las pantallas de lista WebUtils del fabricante (esas pantallas no se reconstruyen).</summary>
    public class WebUtilsListaObjeto
    {
        public virtual void ProcesarDatosFila()
        {
        }
    }
}

namespace Alpha.Utilidades.General.Entidades.Grilla
{
    public class Paginador
    {
    }
}

namespace Alpha.Utilidades.General.Entidades.WebService.Enums
{
    public enum TipoLogEnum
    {
        Información,
        Error
    }
}
