/*
 * Overrides the business-rule hook of ServiceBase to require that the parent record named in the
 * DTO exists. Each subclass passes in the parent's unit of work and a delegate that reads the
 * parent key from the DTO. The key is looked up without tracking, and a miss sets BadRequest and
 * adds a message.
 */
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.SharedLibraryClasses.Helpers;
using AutoMapper;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.Base
{
    // Service de um registro filho (item, parcela, serviço, forma de pagamento): o registro pai informado deve existir
    public class ServiceBaseFilho<Domain, Dto, DomainPai> : ServiceBase<Domain, Dto>
        where Domain : class
        where Dto : class
        where DomainPai : class
    {
        private readonly IUnitOfWork<DomainPai> _repositoryPai;
        /// <summary>
        /// Returns null when the DTO names no parent. In that case no lookup is made and no message
        /// is added.
        /// </summary>
        private readonly Func<Dto, int?> _chavePai;

        public ServiceBaseFilho(IConfiguration configuration, IMapper mapper, IUnitOfWork<Domain> unitOfWork, IUnitOfWork<DomainPai> unitOfWorkPai, Func<Dto, int?> chavePai)
            : base(configuration, mapper, unitOfWork)
        {
            _repositoryPai = unitOfWorkPai;
            _chavePai = chavePai;
        }

        public override async Task<NotificationHandleSingle<Dto>> ValidarRegrasNegocioAsync(Dto dto, NotificationHandleSingle<Dto> notifications, HttpMethod metodoHttp, Int32 id)
        {
            var codigoPai = _chavePai(dto);
            if (codigoPai != null && await _repositoryPai.Registros.GetNoTracking(codigoPai.Value) == null)
            {
                notifications.DefinitionStatusCode((int)CustomStatusCode.BadRequest);
                // The entity name drops "Domain", so a missing NotaCompraDomain with code 7 is
                // reported as NotaCompra with código 7.
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", $"Não foi encontrado registro {typeof(DomainPai).Name.Replace("Domain", "")} com o código: {codigoPai}"));
            }

            return notifications;
        }
    }
}
