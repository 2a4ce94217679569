/*
 * Binds the generic service contract to EntidadeDomain and EntidadeDto and declares no operations
 * of its own.
 */
using Api.Empresarial.Application.Dto.Entidade;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Entidade;

namespace Api.Empresarial.Domain.Core.Interface.Service.Entidade
{
    public interface IServiceEntidade : IServiceBase<EntidadeDomain, EntidadeDto>
    {
    }
}
