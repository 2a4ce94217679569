/*
 * Page envelope for results. It does not implement IDomain, so it is neither mapped as a table nor
 * auto-mapped to a Dto.
 */
using System.Collections.Generic;

namespace Api.Empresarial.Domain
{
    public class PageResultsDomain<T>
    {
        public int PaginaAtual { get; set; }
        public int QuantidadeRegistros { get; set; }
        public int QuantidadePaginas { get; set; }
        public int TamanhoPagina { get; set; }
        public List<T> Registros { get; set; }
    }
}
