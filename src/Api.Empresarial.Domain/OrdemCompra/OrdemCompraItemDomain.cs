/*
 * Child entity whose nullable CodigoOrdemCompra is the selector ServiceOrdemCompraItem passes to
 * ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.OrdemCompra
{
    public class OrdemCompraItemDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoOrdemCompra { get; set; }
        public decimal? ValorTotal { get; set; }
    }
}
