/*
 * Service for OrdemProducaoDomain records exchanged as OrdemProducaoDto. All behaviour comes from
 * ServiceBase, which receives the configuration, the AutoMapper mapper and the unit of work over
 * the scoped SqlServerContext.
 */
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.OrdemProducao;
using Api.Empresarial.Domain.OrdemProducao;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.OrdemProducao
{
    public class ServiceOrdemProducao : ServiceBase<OrdemProducaoDomain, OrdemProducaoDto>, IServiceOrdemProducao
    {
        public ServiceOrdemProducao(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrdemProducaoDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
