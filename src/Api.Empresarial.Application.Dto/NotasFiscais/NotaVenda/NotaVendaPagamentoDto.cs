/*
 * Carries a sale note payment linked to its note through a required, nullable CodigoLancamento,
 * with optional change amount.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda
{
    public class NotaVendaPagamentoDto : IDto
    {
        [Key]
        public int CodigoPagamento { get; set; }
        [Required]
        public int? CodigoLancamento { get; set; }
        public decimal? ValorTroco { get; set; }
    }
}
