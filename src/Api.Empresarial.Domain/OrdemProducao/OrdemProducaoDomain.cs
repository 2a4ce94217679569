/*
 * Entity keyed by CodigoEntrada, which both child services select. Its CodigoStatus is a plain
 * nullable int, not an enum.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.OrdemProducao
{
    public class OrdemProducaoDomain : IDomain
    {
        [Key]
        public int CodigoEntrada { get; set; }
        public decimal? ValorOrdemProducao { get; set; }
        public int? CodigoStatus { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
