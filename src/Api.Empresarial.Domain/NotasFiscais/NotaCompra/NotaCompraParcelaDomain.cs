/*
 * Entity keyed by CodigoId, whose nullable CodigoEntrada shares its name with NotaCompraDomain's
 * key.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.NotasFiscais.NotaCompra
{
    public class NotaCompraParcelaDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoEntrada { get; set; }
        public decimal? ValorParcela { get; set; }
    }
}
