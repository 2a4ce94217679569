/*
 * Binds the generic service contract to MaterialDomain and MaterialDto and declares no operations
 * of its own.
 */
using Api.Empresarial.Application.Dto.Material;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Material;

namespace Api.Empresarial.Domain.Core.Interface.Service.Material
{
    public interface IServiceMaterial : IServiceBase<MaterialDomain, MaterialDto>
    {
    }
}
