/*
 * Service for ConfiguracoPersonalizacao records that adds no rules of its own. Its constructor
 * only forwards configuration, mapper and unit of work to ServiceBase, so all behavior, including
 * any validation, comes from the base class.
 */
using Api.Empresarial.Application.Dto.Licenca;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Licenca;
using Api.Empresarial.Domain.Licenca;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;
using System.Net.Http;

namespace Api.Empresarial.Domain.Services.Licenca
{
    public class ServiceConfiguracoPersonalizacao : ServiceBase<ConfiguracoPersonalizacaoDomain, ConfiguracoPersonalizacaoDto>, IServiceConfiguracoPersonalizacao
    {
        public ServiceConfiguracoPersonalizacao(IConfiguration configuration, IMapper mapper, IUnitOfWork<ConfiguracoPersonalizacaoDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {

        }
    }
}
