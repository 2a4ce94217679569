/*
 * Material service whose only rule of its own requires CodigoTipoItem to hold digits alone. A
 * failing DTO gets a BadRequest status and a message on the notifications, which are returned
 * either way. Everything else comes from ServiceBase.
 */
using Api.Empresarial.Application.Dto.Material;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Material;
using Api.Empresarial.Domain.Material;
using Api.Empresarial.Domain.Services.Base;
using Api.Empresarial.SharedLibraryClasses.Helpers;
using AutoMapper;
using System;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Services.Material
{
    public class ServiceMaterial : ServiceBase<MaterialDomain, MaterialDto>, IServiceMaterial
    {
        public ServiceMaterial(IConfiguration configuration, IMapper mapper, IUnitOfWork<MaterialDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
        }

        public override async Task<NotificationHandleSingle<MaterialDto>> ValidarRegrasNegocioAsync(MaterialDto materialDto, NotificationHandleSingle<MaterialDto> notifications, HttpMethod metodoHttp, Int32 id)
        {
            // Anchored at both ends and needs one or more ASCII digits, so "0101" passes while
            // "01a" and "" fail.
            Regex rgxTipoItem = new Regex(@"^[0-9]+$");

            // A null code is tested as an empty string, so it fails the check instead of throwing.
            if (!rgxTipoItem.IsMatch(materialDto.CodigoTipoItem ?? ""))
            {
                notifications.DefinitionStatusCode((int)CustomStatusCode.BadRequest);
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Código do tipo do item inválido. Informe apenas números"));
            }

            // The id and HTTP method play no part, so the same check runs for every request.
            return await Task.Run(() =>
            {
                return notifications;
            });
        }
    }
}
