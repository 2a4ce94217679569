/*
 * Business-rule check for EmpresaDto requests. On a POST it queries the unit of work for existing
 * rows with the same CodigoEmpresa. When any are found, it marks the shared notification object
 * with HTTP 409 and a message. Every other verb passes through with the notifications left as
 * received.
 */
using Api.Empresarial.Application.Dto.Empresa;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Empresa;
using Api.Empresarial.Domain.Empresa;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using Microsoft.Extensions.Configuration;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Api.Empresarial.Domain.Services.Empresa
{
    public class ServiceEmpresa : ServiceBase<EmpresaDomain, EmpresaDto>, IServiceEmpresa
    {
        private readonly IUnitOfWork<EmpresaDomain> _unitOfWork;

        public ServiceEmpresa(IConfiguration configuration, IMapper mapper, IUnitOfWork<EmpresaDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        public override async Task<NotificationHandleSingle<EmpresaDto>> ValidarRegrasNegocioAsync(EmpresaDto
            empresaDto, NotificationHandleSingle<EmpresaDto> notifications, HttpMethod metodoHttp, Int32 id)
        {
            // Only creation is checked, so other verbs skip the duplicate lookup, and the id
            // argument is not used here.
            if (metodoHttp == HttpMethod.Post)
            {
                var empresasCadastradas = await _unitOfWork.Registros.GetNoTracking(x => x.CodigoEmpresa == empresaDto.CodigoEmpresa);
                // A null query result makes this comparison false, so it is treated as no
                // duplicate.
                if (empresasCadastradas?.Count > 0)
                {
                    notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                    notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Já existe cliente cadastrado com esse CPF/CNPJ"));
                    return notifications;
                }
            }

            return await Task.Run(() =>
            {
                return notifications;
            });
        }
    }
}
