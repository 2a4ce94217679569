/*
 * Entity keyed by CodigoOrdemCompra, the property that the item and parcela services select on
 * their children.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.OrdemCompra
{
    public class OrdemCompraDomain : IDomain
    {
        [Key]
        public int CodigoOrdemCompra { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
