/*
 * Exposes /OrdensProducaoProdutosProduzido with EndPointBase's CRUD and PATCH routes, passing
 * OrdemProducaoProdutoProduzidoDto through IServiceOrdemProducaoProdutoProduzido for
 * OrdemProducaoProdutoProduzidoDomain.
 */
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.OrdemProducao;
using Api.Empresarial.Domain.OrdemProducao;

namespace Api.Empresarial.Application.EndPointDefinition.OrdemProducao
{
    public class OrdensProducaoProdutosProduzido : EndPointBase<OrdemProducaoProdutoProduzidoDomain, OrdemProducaoProdutoProduzidoDto, IServiceOrdemProducaoProdutoProduzido>
    {
    }
}
