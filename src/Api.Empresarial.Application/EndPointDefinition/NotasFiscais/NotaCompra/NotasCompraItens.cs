/*
 * Exposes /NotasCompraItens with EndPointBase's CRUD and PATCH routes, passing NotaCompraItemDto
 * through IServiceNotaCompraItem for NotaCompraItemDomain.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.NotasFiscais.NotaCompra;

namespace Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaCompra
{
    public class NotasCompraItens : EndPointBase<NotaCompraItemDomain, NotaCompraItemDto, IServiceNotaCompraItem>
    {
    }
}
