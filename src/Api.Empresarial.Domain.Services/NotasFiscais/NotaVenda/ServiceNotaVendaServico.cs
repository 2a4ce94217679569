/*
 * Service for NotaVendaServicoDto records that, through ServiceBaseFilho, rejects an entry whose
 * CodigoLancamento names no existing NotaVendaDomain record.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.NotasFiscais.NotaVenda
{
    public class ServiceNotaVendaServico : ServiceBaseFilho<NotaVendaServicoDomain, NotaVendaServicoDto, NotaVendaDomain>, IServiceNotaVendaServico
    {
        /// <summary>
        /// CodigoLancamento is the parent key, looked up in unitOfWorkPai. A null value skips the
        /// check and adds no message.
        /// </summary>
        public ServiceNotaVendaServico(IConfiguration configuration, IMapper mapper, IUnitOfWork<NotaVendaServicoDomain> unitOfWork, IUnitOfWork<NotaVendaDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoLancamento)
        {
        }
    }
}
