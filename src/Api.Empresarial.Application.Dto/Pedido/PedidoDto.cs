/*
 * Carries an order header keyed by CodigoPedido, with optional materials value and user code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Pedido
{
    public class PedidoDto : IDto
    {
        [Key]
        public int CodigoPedido { get; set; }
        public decimal? ValorMateriais { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
