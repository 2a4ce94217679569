/*
 * Carries a quotation payment option linked through a required, nullable CodigoOrcamento, with an
 * optional compound-interest total.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Orcamento
{
    public class OrcamentoFormaPagamentoDto : IDto
    {
        [Key]
        public int CodigoPagamento { get; set; }
        [Required]
        public int? CodigoOrcamento { get; set; }
        public decimal? ValorTotalJurosCompostos { get; set; }
    }
}
