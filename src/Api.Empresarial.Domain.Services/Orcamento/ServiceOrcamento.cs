/*
 * Service for OrcamentoDomain and OrcamentoDto that relies wholly on ServiceBase and adds no
 * business rules.
 */
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Orcamento;
using Api.Empresarial.Domain.Orcamento;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.Orcamento
{
    public class ServiceOrcamento : ServiceBase<OrcamentoDomain, OrcamentoDto>, IServiceOrcamento
    {
        /// <summary>
        /// All three dependencies go straight to ServiceBase, and the unit of work supplies the
        /// OrcamentoDomain repository.
        /// </summary>
        public ServiceOrcamento(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrcamentoDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
