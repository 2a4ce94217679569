/*
 * Binds the generic service contract to PedidoDomain and PedidoDto with no extra operations.
 */
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.Domain.Pedido;

namespace Api.Empresarial.Domain.Core.Interface.Service.Pedido
{
    public interface IServicePedido : IServiceBase<PedidoDomain, PedidoDto>
    {
    }
}
