/*
 * Child entity whose nullable CodigoEntrada is the selector ServiceOrdemProducaoProdutoProduzido
 * passes to ServiceBaseFilho.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.OrdemProducao
{
    public class OrdemProducaoProdutoProduzidoDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoEntrada { get; set; }
        public decimal? ValorTotalCustoConsumo { get; set; }
    }
}
