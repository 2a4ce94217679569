/*
 * Service for PedidoItemDomain records exchanged as PedidoItemDto. It is built on ServiceBaseFilho
 * with the parent PedidoDomain's unit of work alongside its own.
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
    public class ServicePedidoItem : ServiceBaseFilho<PedidoItemDomain, PedidoItemDto, PedidoDomain>, IServicePedidoItem
    {
        /// <summary>
        /// The selector picks CodigoPedido, the item's nullable int named like PedidoDomain's
        /// [Key]. Both units of work share the scope's context.
        /// </summary>
        public ServicePedidoItem(IConfiguration configuration, IMapper mapper, IUnitOfWork<PedidoItemDomain> unitOfWork, IUnitOfWork<PedidoDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoPedido)
        {
        }
    }
}
