/*
 * Carries an order payment option linked through a required, nullable CodigoPedido, with an
 * optional amount.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Pedido
{
    public class PedidoFormaPagamentoDto : IDto
    {
        [Key]
        public int CodigoPagamento { get; set; }
        [Required]
        public int? CodigoPedido { get; set; }
        public decimal? ValorValor { get; set; }
    }
}
