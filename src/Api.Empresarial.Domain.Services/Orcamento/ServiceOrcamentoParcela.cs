/*
 * Service for OrcamentoParcelaDto records that, through ServiceBaseFilho, rejects an installment
 * whose CodigoOrcamento names no existing OrcamentoDomain record.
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
    public class ServiceOrcamentoParcela : ServiceBaseFilho<OrcamentoParcelaDomain, OrcamentoParcelaDto, OrcamentoDomain>, IServiceOrcamentoParcela
    {
        /// <summary>
        /// CodigoOrcamento is the parent key, looked up in unitOfWorkPai. A null value skips the
        /// check entirely.
        /// </summary>
        public ServiceOrcamentoParcela(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrcamentoParcelaDomain> unitOfWork, IUnitOfWork<OrcamentoDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoOrcamento)
        {
        }
    }
}
