/*
 * Carries a quotation item linked through a required, nullable CodigoOrcamento, with an optional
 * unit value.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Orcamento
{
    public class OrcamentoItemDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoOrcamento { get; set; }
        public decimal? ValorUnitario { get; set; }
    }
}
