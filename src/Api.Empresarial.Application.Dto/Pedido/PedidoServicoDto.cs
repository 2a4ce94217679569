/*
 * Carries an order service linked through a required, nullable CodigoPedido, with an optional PIS
 * rate.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Pedido
{
    public class PedidoServicoDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoPedido { get; set; }
        public decimal? AliquotaPis { get; set; }
    }
}
