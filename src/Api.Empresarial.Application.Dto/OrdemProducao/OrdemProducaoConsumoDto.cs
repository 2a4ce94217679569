/*
 * Carries a production order consumption line linked through a required, nullable CodigoEntrada,
 * with an optional average cost.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.OrdemProducao
{
    public class OrdemProducaoConsumoDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoEntrada { get; set; }
        public decimal? ValorCustoMedio { get; set; }
    }
}
