/*
 * Entity keyed by CodigoId, whose nullable CodigoOrcamento shares its name with OrcamentoDomain's
 * key.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Orcamento
{
    public class OrcamentoParcelaDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoOrcamento { get; set; }
        public decimal? ValorParcela { get; set; }
    }
}
