/*
 * Exposes /Entidades with EndPointBase's CRUD and PATCH routes, passing EntidadeDto through
 * IServiceEntidade for EntidadeDomain.
 */
using Api.Empresarial.Application.Dto.Entidade;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Entidade;
using Api.Empresarial.Domain.Entidade;

namespace Api.Empresarial.Application.EndPointDefinition.Entidade
{
    public class Entidades : EndPointBase<EntidadeDomain, EntidadeDto, IServiceEntidade>
    {
    }
}
