/*
 * Carries a quotation header keyed by CodigoOrcamento, with an optional total and user code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Orcamento
{
    public class OrcamentoDto : IDto
    {
        [Key]
        public int CodigoOrcamento { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
