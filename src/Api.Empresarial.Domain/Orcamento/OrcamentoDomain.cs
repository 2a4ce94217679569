/*
 * Entity keyed by CodigoOrcamento, the name all four Orcamento child entities use for their
 * nullable reference.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Orcamento
{
    public class OrcamentoDomain : IDomain
    {
        [Key]
        public int CodigoOrcamento { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
