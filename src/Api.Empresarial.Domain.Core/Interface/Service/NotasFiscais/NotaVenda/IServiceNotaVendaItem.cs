/*
 * Binds the generic service contract to NotaVendaItemDomain and NotaVendaItemDto and adds no
 * members beyond the shared base operations.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;

namespace Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaVenda
{
    public interface IServiceNotaVendaItem : IServiceBase<NotaVendaItemDomain, NotaVendaItemDto>
    {
    }
}
