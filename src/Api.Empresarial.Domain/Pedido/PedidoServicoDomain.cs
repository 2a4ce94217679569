/*
 * Child entity whose nullable CodigoPedido is the selector ServicePedidoServico passes to
 * ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Pedido
{
    public class PedidoServicoDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoPedido { get; set; }
        public decimal? AliquotaPis { get; set; }
    }
}
