/*
 * Carries a sale note instalment linked to its note through a required, nullable CodigoLancamento,
 * with optional amount.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda
{
    public class NotaVendaParcelaDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoLancamento { get; set; }
        public decimal? ValorParcela { get; set; }
    }
}
