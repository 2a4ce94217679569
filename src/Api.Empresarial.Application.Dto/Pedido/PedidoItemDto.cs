/*
 * Carries an order item linked through a required, nullable CodigoPedido, with an optional IPI
 * base value.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Pedido
{
    public class PedidoItemDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoPedido { get; set; }
        public decimal? ValorBaseIpi { get; set; }
    }
}
