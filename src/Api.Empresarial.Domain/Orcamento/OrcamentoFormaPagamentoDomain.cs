/*
 * Entity keyed by CodigoPagamento, whose nullable CodigoOrcamento shares its name with
 * OrcamentoDomain's key.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Orcamento
{
    public class OrcamentoFormaPagamentoDomain : IDomain
    {
        [Key]
        public int CodigoPagamento { get; set; }
        public int? CodigoOrcamento { get; set; }
        public decimal? ValorTotalJurosCompostos { get; set; }
    }
}
