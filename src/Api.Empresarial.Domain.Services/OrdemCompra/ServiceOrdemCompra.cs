/*
 * Service for OrdemCompraDomain records exchanged as OrdemCompraDto. All of its behaviour is
 * inherited from ServiceBase, which receives the configuration, the AutoMapper mapper and the unit
 * of work whose Registros repository reaches the scoped SqlServerContext.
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
    public class ServiceOrdemCompra : ServiceBase<OrdemCompraDomain, OrdemCompraDto>, IServiceOrdemCompra
    {
        public ServiceOrdemCompra(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrdemCompraDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
