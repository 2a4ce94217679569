/*
 * Entity keyed by CodigoPagamento rather than CodigoId. Its nullable CodigoLancamento is named
 * like NotaVendaDomain's key.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.NotasFiscais.NotaVenda
{
    public class NotaVendaPagamentoDomain : IDomain
    {
        [Key]
        public int CodigoPagamento { get; set; }
        public int? CodigoLancamento { get; set; }
        public decimal? ValorTroco { get; set; }
    }
}
