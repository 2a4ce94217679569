/*
 * Exposes /OrcamentosParcelas with EndPointBase's CRUD and PATCH routes, passing
 * OrcamentoParcelaDto through IServiceOrcamentoParcela for OrcamentoParcelaDomain.
 */
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Orcamento;
using Api.Empresarial.Domain.Orcamento;

namespace Api.Empresarial.Application.EndPointDefinition.Orcamento
{
    public class OrcamentosParcelas : EndPointBase<OrcamentoParcelaDomain, OrcamentoParcelaDto, IServiceOrcamentoParcela>
    {
    }
}
