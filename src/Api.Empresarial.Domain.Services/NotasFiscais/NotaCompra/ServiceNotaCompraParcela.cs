/*
 * Service for NotaCompraParcelaDto records that, through ServiceBaseFilho, rejects an installment
 * whose CodigoEntrada names no existing NotaCompraDomain record.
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
    public class ServiceNotaCompraParcela : ServiceBaseFilho<NotaCompraParcelaDomain, NotaCompraParcelaDto, NotaCompraDomain>, IServiceNotaCompraParcela
    {
        /// <summary>
        /// CodigoEntrada is the parent key, looked up in unitOfWorkPai. A null value skips the
        /// check and adds no message.
        /// </summary>
        public ServiceNotaCompraParcela(IConfiguration configuration, IMapper mapper, IUnitOfWork<NotaCompraParcelaDomain> unitOfWork, IUnitOfWork<NotaCompraDomain> unitOfWorkPai)
            : base(configuration, mapper, unitOfWork, unitOfWorkPai, x => x.CodigoEntrada)
        {
        }
    }
}
