/*
 * Service for OrdemCompraItemDomain records exchanged as OrdemCompraItemDto. It is built on
 * ServiceBaseFilho, which gets the parent OrdemCompraDomain's unit of work as well as its own.
 */
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.OrdemCompra;
using Api.Empresarial.Domain.OrdemCompra;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.OrdemCompra
{
    public class ServiceOrdemCompraItem : ServiceBaseFilho<OrdemCompraItemDomain, OrdemCompraItemDto, OrdemCompraDomain>, IServiceOrdemCompraItem
    {
        /// <summary>
        /// The selector picks CodigoOrdemCompra, the item's nullable int that shares its name with
        /// OrdemCompraDomain's [Key]. Both units of work are resolved in one scope, so they share
        /// one context.
        /// </summary>
        public ServiceOrdemCompraItem(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrdemCompraItemDomain> unitOfWork, IUnitOfWork<OrdemCompraDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoOrdemCompra)
        {
        }
    }
}
