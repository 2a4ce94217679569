/*
 * Carries a purchase note instalment linked to its note through a required, nullable
 * CodigoEntrada, with an optional amount.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra
{
    public class NotaCompraParcelaDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoEntrada { get; set; }
        public decimal? ValorParcela { get; set; }
    }
}
