/*
 * Exposes /PedidosParcelas with EndPointBase's CRUD and PATCH routes, passing PedidoParcelaDto
 * through IServicePedidoParcela for PedidoParcelaDomain.
 */
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.Pedido;
using Api.Empresarial.Domain.Pedido;

namespace Api.Empresarial.Application.EndPointDefinition.Pedido
{
    public class PedidosParcelas : EndPointBase<PedidoParcelaDomain, PedidoParcelaDto, IServicePedidoParcela>
    {
    }
}
