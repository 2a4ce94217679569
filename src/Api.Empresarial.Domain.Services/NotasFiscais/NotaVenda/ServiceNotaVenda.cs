/*
 * Service for NotaVendaDomain and NotaVendaDto that relies wholly on ServiceBase and adds no
 * business rules.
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
    public class ServiceNotaVenda : ServiceBase<NotaVendaDomain, NotaVendaDto>, IServiceNotaVenda
    {
        /// <summary>
        /// All three dependencies go straight to ServiceBase, and the unit of work supplies the
        /// NotaVendaDomain repository.
        /// </summary>
        public ServiceNotaVenda(IConfiguration configuration, IMapper mapper, IUnitOfWork<NotaVendaDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
