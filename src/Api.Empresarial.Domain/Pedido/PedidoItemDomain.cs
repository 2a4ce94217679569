/*
 * Child entity whose nullable CodigoPedido is the selector ServicePedidoItem passes to
 * ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Pedido
{
    public class PedidoItemDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoPedido { get; set; }
        public decimal? ValorBaseIpi { get; set; }
    }
}
