/*
 * Carries a purchase order header keyed by CodigoOrdemCompra, with an optional total and user
 * code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.OrdemCompra
{
    public class OrdemCompraDto : IDto
    {
        [Key]
        public int CodigoOrdemCompra { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
