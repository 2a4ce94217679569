/*
 * Service for OrdemProducaoProdutoProduzidoDomain records exchanged as
 * OrdemProducaoProdutoProduzidoDto. It is built on ServiceBaseFilho with the parent
 * OrdemProducaoDomain's unit of work alongside its own.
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
    public class ServiceOrdemProducaoProdutoProduzido : ServiceBaseFilho<OrdemProducaoProdutoProduzidoDomain, OrdemProducaoProdutoProduzidoDto, OrdemProducaoDomain>, IServiceOrdemProducaoProdutoProduzido
    {
        /// <summary>
        /// The selector picks CodigoEntrada, the nullable int named like OrdemProducaoDomain's
        /// [Key], as in the consumo service. Both units of work share the scope's context.
        /// </summary>
        public ServiceOrdemProducaoProdutoProduzido(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrdemProducaoProdutoProduzidoDomain> unitOfWork, IUnitOfWork<OrdemProducaoDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoEntrada)
        {
        }
    }
}
