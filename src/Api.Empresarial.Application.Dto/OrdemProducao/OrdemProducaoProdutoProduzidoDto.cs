/*
 * Carries a produced product line linked through a required, nullable CodigoEntrada, with an
 * optional total consumption cost.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.OrdemProducao
{
    public class OrdemProducaoProdutoProduzidoDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoEntrada { get; set; }
        public decimal? ValorTotalCustoConsumo { get; set; }
    }
}
