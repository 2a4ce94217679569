/*
 * Child entity whose nullable CodigoEntrada is the selector ServiceOrdemProducaoConsumo passes to
 * ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.OrdemProducao
{
    public class OrdemProducaoConsumoDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoEntrada { get; set; }
        public decimal? ValorCustoMedio { get; set; }
    }
}
