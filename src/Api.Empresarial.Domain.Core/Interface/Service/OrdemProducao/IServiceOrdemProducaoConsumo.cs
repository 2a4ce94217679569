/*
 * Binds the generic service contract to OrdemProducaoConsumoDomain and OrdemProducaoConsumoDto and
 * adds no members beyond the shared base.
 */
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.OrdemProducao;

namespace Api.Empresarial.Domain.Core.Interface.Service.OrdemProducao
{
    public interface IServiceOrdemProducaoConsumo : IServiceBase<OrdemProducaoConsumoDomain, OrdemProducaoConsumoDto>
    {
    }
}
