/*
 * Service for OrdemProducaoConsumoDomain records exchanged as OrdemProducaoConsumoDto. It is built
 * on ServiceBaseFilho with the parent OrdemProducaoDomain's unit of work alongside its own.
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
    public class ServiceOrdemProducaoConsumo : ServiceBaseFilho<OrdemProducaoConsumoDomain, OrdemProducaoConsumoDto, OrdemProducaoDomain>, IServiceOrdemProducaoConsumo
    {
        /// <summary>
        /// The selector picks CodigoEntrada, the consumo's nullable int that shares its name with
        /// OrdemProducaoDomain's [Key]. It is not named after the parent class, unlike the
        /// selectors in the Pedido and OrdemCompra services.
        /// </summary>
        public ServiceOrdemProducaoConsumo(IConfiguration configuration, IMapper mapper, IUnitOfWork<OrdemProducaoConsumoDomain> unitOfWork, IUnitOfWork<OrdemProducaoDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoEntrada)
        {
        }
    }
}
