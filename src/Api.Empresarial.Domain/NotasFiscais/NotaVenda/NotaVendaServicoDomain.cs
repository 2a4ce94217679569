/*
 * Entity keyed by CodigoId, whose nullable CodigoLancamento shares its name with NotaVendaDomain's
 * key.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.NotasFiscais.NotaVenda
{
    public class NotaVendaServicoDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoLancamento { get; set; }
        public decimal? ValorTotal { get; set; }
    }
}
