/*
 * Entity keyed by CodigoPedido, the property all four Pedido child services select on their
 * children.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Pedido
{
    public class PedidoDomain : IDomain
    {
        [Key]
        public int CodigoPedido { get; set; }
        public decimal? ValorMateriais { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
