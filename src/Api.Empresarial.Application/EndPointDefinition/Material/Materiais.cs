/*
 * Exposes /Materiais with EndPointBase's CRUD and PATCH routes, passing MaterialDto through
 * IServiceMaterial for MaterialDomain.
 */
using Api.Empresarial.Application.Dto.Material;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Material;
using Api.Empresarial.Domain.Material;

namespace Api.Empresarial.Application.EndPointDefinition.Material
{
    public class Materiais : EndPointBase<MaterialDomain, MaterialDto, IServiceMaterial>
    {
    }
}
