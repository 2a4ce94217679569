/*
 * Carries a production order header keyed by CodigoEntrada, with optional value, integer status
 * code and user code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.OrdemProducao
{
    public class OrdemProducaoDto : IDto
    {
        [Key]
        public int CodigoEntrada { get; set; }
        public decimal? ValorOrdemProducao { get; set; }
        public int? CodigoStatus { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
