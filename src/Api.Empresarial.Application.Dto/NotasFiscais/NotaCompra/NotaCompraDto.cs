/*
 * Carries a purchase note header keyed by CodigoEntrada, with an optional discount and user code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra
{
    public class NotaCompraDto : IDto
    {
        [Key]
        public int CodigoEntrada { get; set; }
        public decimal? ValorDesconto { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
