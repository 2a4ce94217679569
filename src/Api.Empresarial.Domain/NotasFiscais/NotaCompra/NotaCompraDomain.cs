/*
 * Entity keyed by CodigoEntrada, the name its item and parcela entities use for their nullable
 * reference.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.NotasFiscais.NotaCompra
{
    public class NotaCompraDomain : IDomain
    {
        [Key]
        public int CodigoEntrada { get; set; }
        public decimal? ValorDesconto { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
