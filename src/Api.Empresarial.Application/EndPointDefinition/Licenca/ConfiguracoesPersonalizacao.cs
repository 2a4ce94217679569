/*
 * Exposes /ConfiguracoesPersonalizacao with EndPointBase's routes, passing
 * ConfiguracoPersonalizacaoDto through IServiceConfiguracoPersonalizacao for
 * ConfiguracoPersonalizacaoDomain.
 */
using Api.Empresarial.Application.Dto.Licenca;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Licenca;
using Api.Empresarial.Domain.Licenca;

namespace Api.Empresarial.Application.EndPointDefinition.Licenca
{
    public class ConfiguracoesPersonalizacao : EndPointBase<ConfiguracoPersonalizacaoDomain, ConfiguracoPersonalizacaoDto, IServiceConfiguracoPersonalizacao>
    {
    }
}
