/*
 * Carries a sale note header keyed by CodigoLancamento, with an optional StatusLancamento status,
 * total and user code.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;
using Api.Empresarial.Domain.Business.Enumeradores;

namespace Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda
{
    public class NotaVendaDto : IDto
    {
        [Key]
        public int CodigoLancamento { get; set; }
        public StatusLancamento? CodigoStatus { get; set; }
        public decimal? ValorTotal { get; set; }
        public int? CodigoUsuario { get; set; }
    }
}
