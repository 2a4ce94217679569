/*
 * Binds the generic service contract to ConfiguracoPersonalizacaoDomain and
 * ConfiguracoPersonalizacaoDto and adds no members beyond the shared base.
 */
using Api.Empresarial.Application.Dto.Licenca;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Licenca;

namespace Api.Empresarial.Domain.Core.Interface.Service.Licenca
{
    public interface IServiceConfiguracoPersonalizacao : IServiceBase<ConfiguracoPersonalizacaoDomain, ConfiguracoPersonalizacaoDto>
    {
    }
}
