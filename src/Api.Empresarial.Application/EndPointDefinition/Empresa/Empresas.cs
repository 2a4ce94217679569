/*
 * Exposes /Empresas with EndPointBase's CRUD and PATCH routes, passing EmpresaDto through
 * IServiceEmpresa for EmpresaDomain.
 */
using Api.Empresarial.Application.Dto.Empresa;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Empresa;
using Api.Empresarial.Domain.Empresa;

namespace Api.Empresarial.Application.EndPointDefinition.Empresa
{
    public class Empresas : EndPointBase<EmpresaDomain, EmpresaDto, IServiceEmpresa>
    {
    }
}
