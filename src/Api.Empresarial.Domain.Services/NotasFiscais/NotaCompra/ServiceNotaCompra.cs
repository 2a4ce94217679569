/*
 * Service for NotaCompraDomain and NotaCompraDto that relies wholly on ServiceBase and adds no
 * business rules.
 */
using Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.NotasFiscais.NotaCompra
{
    public class ServiceNotaCompra : ServiceBase<NotaCompraDomain, NotaCompraDto>, IServiceNotaCompra
    {
        /// <summary>
        /// All three dependencies go straight to ServiceBase, and the unit of work supplies the
        /// NotaCompraDomain repository.
        /// </summary>
        public ServiceNotaCompra(IConfiguration configuration, IMapper mapper, IUnitOfWork<NotaCompraDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }
    }
}
