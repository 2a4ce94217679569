/*
 * Binds the generic service contract to OrcamentoServicoDomain and OrcamentoServicoDto and
 * declares no operations of its own.
 */
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Orcamento;

namespace Api.Empresarial.Domain.Core.Interface.Service.Orcamento
{
    public interface IServiceOrcamentoServico : IServiceBase<OrcamentoServicoDomain, OrcamentoServicoDto>
    {
    }
}
