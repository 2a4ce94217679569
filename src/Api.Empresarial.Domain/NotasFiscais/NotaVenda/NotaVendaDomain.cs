/*
 * Entity keyed by CodigoLancamento. CodigoStatus is the nullable StatusLancamento enum, which EF
 * Core stores by its underlying numeric value.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Business.Enumeradores;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.NotasFiscais.NotaVenda
{
    public class NotaVendaDomain : IDomain
    {
        [Key]
        public int CodigoLancamento { get; set; }
        public StatusLancamento? CodigoStatus { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
