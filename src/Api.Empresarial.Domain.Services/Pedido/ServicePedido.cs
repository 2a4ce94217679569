/*
 * Service for PedidoDomain records exchanged as PedidoDto. All behaviour is inherited from
 * ServiceBase, which gets the configuration, the AutoMapper mapper and the unit of work over the
 * scoped SqlServerContext.
 */
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Pedido;
using Api.Empresarial.Domain.Pedido;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.Pedido
{
    public class ServicePedido : ServiceBase<PedidoDomain, PedidoDto>, IServicePedido
    {
        public ServicePedido(IConfiguration configuration, IMapper mapper, IUnitOfWork<PedidoDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
