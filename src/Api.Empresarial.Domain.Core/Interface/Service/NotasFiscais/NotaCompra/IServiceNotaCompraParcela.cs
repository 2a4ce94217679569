/*
 * Binds the generic service contract to NotaCompraParcelaDomain and NotaCompraParcelaDto and adds
 * no members beyond the shared base operations.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.NotasFiscais.NotaCompra;

namespace Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaCompra
{
    public interface IServiceNotaCompraParcela : IServiceBase<NotaCompraParcelaDomain, NotaCompraParcelaDto>
    {
    }
}
