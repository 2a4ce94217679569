/*
 * Exposes /NotasVenda with EndPointBase's CRUD and PATCH routes, passing NotaVendaDto through
 * IServiceNotaVenda for NotaVendaDomain.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;

namespace Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaVenda
{
    public class NotasVenda : EndPointBase<NotaVendaDomain, NotaVendaDto, IServiceNotaVenda>
    {
    }
}
