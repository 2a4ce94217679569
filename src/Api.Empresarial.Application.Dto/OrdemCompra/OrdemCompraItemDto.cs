/*
 * Carries a purchase order item linked through a required, nullable CodigoOrdemCompra, with an
 * optional total.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.OrdemCompra
{
    public class OrdemCompraItemDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoOrdemCompra { get; set; }
        public decimal? ValorTotal { get; set; }
    }
}
