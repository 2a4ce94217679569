/*
 * Child entity whose nullable CodigoPedido is the selector ServicePedidoParcela passes to
 * ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Pedido
{
    public class PedidoParcelaDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoPedido { get; set; }
        public decimal? ValorParcela { get; set; }
    }
}
