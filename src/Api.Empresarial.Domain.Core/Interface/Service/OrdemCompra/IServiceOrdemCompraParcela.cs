/*
 * Binds the generic service contract to OrdemCompraParcelaDomain and OrdemCompraParcelaDto and
 * adds no members beyond the shared base.
 */
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.OrdemCompra;

namespace Api.Empresarial.Domain.Core.Interface.Service.OrdemCompra
{
    public interface IServiceOrdemCompraParcela : IServiceBase<OrdemCompraParcelaDomain, OrdemCompraParcelaDto>
    {
    }
}
