/*
 * Entity keyed by CodigoPagamento; its nullable CodigoPedido is the selector
 * ServicePedidoFormaPagamento passes on.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Pedido
{
    public class PedidoFormaPagamentoDomain : IDomain
    {
        [Key]
        public int CodigoPagamento { get; set; }
        public int? CodigoPedido { get; set; }
        public decimal? ValorValor { get; set; }
    }
}
