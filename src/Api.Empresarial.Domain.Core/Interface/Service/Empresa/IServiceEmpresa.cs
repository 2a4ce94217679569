/*
 * Binds the generic service contract to EmpresaDomain and EmpresaDto and declares no operations of
 * its own.
 */
using Api.Empresarial.Application.Dto.Empresa;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Empresa;

namespace Api.Empresarial.Domain.Core.Interface.Service.Empresa
{
    public interface IServiceEmpresa : IServiceBase<EmpresaDomain, EmpresaDto>
    {
    }
}
