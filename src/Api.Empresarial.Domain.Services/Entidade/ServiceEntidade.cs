/*
 * Validates EntidadeDto requests before they are saved. A POST first looks up existing records
 * with the same NumeroCpfcnpj. Every request then goes through format checks on CPF/CNPJ, CEP, IE
 * and RG. All checks write into the same notification object, and each failure sets status 409 and
 * appends a message, so several errors are reported together.
 */
using Api.Empresarial.Application.Dto.Entidade;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Entidade;
using Api.Empresarial.Domain.Entidade;
using Api.Empresarial.Domain.Services.Base;
using AutoMapper;
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;


namespace Api.Empresarial.Domain.Services.Entidade
{
    public class ServiceEntidade : ServiceBase<EntidadeDomain, EntidadeDto>, IServiceEntidade
    {
        private readonly IUnitOfWork<EntidadeDomain> _repositoryEntidade;

        public ServiceEntidade(IConfiguration configuration, IMapper mapper, IUnitOfWork<EntidadeDomain> unitOfWork)
            : base(configuration, mapper, unitOfWork)
        {
            _repositoryEntidade = unitOfWork;
        }

        public override async Task<NotificationHandleSingle<EntidadeDto>> ValidarRegrasNegocioAsync(EntidadeDto entidadeDto, NotificationHandleSingle<EntidadeDto> notifications, HttpMethod metodoHttp, Int32 id)
        {
            if (metodoHttp == HttpMethod.Post)
            {
                var result = await _repositoryEntidade.Registros.GetNoTracking(x => x.NumeroCpfcnpj == entidadeDto.NumeroCpfcnpj);
                // A duplicate does not return here, so the field checks below still run and add
                // their messages to the same response.
                if (result?.Count > 0)
                {
                    notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                    notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Já existe cliente cadastrado com esse CPF/CNPJ"));
                }
            }

            notifications = ValidarCampos(entidadeDto, notifications);

            return await Task.Run(() =>
            {
                return notifications;
            });
        }

        /// <summary>
        /// The checks are independent: each failed check sets 409 and appends its own message, and
        /// the same instance that was passed in is returned.
        /// </summary>
        private NotificationHandleSingle<EntidadeDto> ValidarCampos(EntidadeDto entidadeDto, NotificationHandleSingle<EntidadeDto> notifications)
        {
            Regex rgxCEP = new Regex(@"^[0-9]{5}-[0-9]{3}$");
            // Accepts an 11-digit CPF or a 14-digit CNPJ with optional punctuation, so
            // 123.456.789-01 and 12345678901 both match.
            Regex rgxCpfCnpj = new Regex(@"^(\d{2}\.?\d{3}\.?\d{3}\/?\d{4}-?\d{2}|\d{3}\.?\d{3}\.?\d{3}-?\d{2})$");
            Regex rgxRg = new Regex(@"(^\d{1,2}).?(\d{3}).?(\d{3})-?(\d{1}|X|x$)");

            if (!rgxCpfCnpj.IsMatch(entidadeDto.NumeroCpfcnpj))
            {
                notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Número do CPF/CNPJ inválido"));
            }

            // Only the dashed form passes: 12345-678 matches, while 12345678 fails.
            if (!rgxCEP.IsMatch(entidadeDto.NumeroCep))
            {
                notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Número do CEP inválido. Informe no formato [00000-000]"));
            }

            // Dots and hyphens are stripped before parsing, so 123.456.789 becomes 123456789 and
            // passes, while letters or an empty value fail TryParse.
            if (!Int64.TryParse(entidadeDto.NumeroIe.Replace(".", "").Replace("-", ""), out _))
            {
                notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Número da IE inválido. Informe no formato [000.000.000]"));
            }

            // A null RG becomes an empty string, which the pattern rejects, so a missing RG is
            // reported as invalid; 12.345.678-9 matches.
            if (!rgxRg.IsMatch(entidadeDto.NumeroRg ?? ""))
            {
                notifications.DefinitionStatusCode((int)HttpStatusCode.Conflict);
                notifications.AddNotificationMessage(new Notification("ValidarRegrasNegocio", "Número do RG inválido. Informe no formato [0000000000]"));
            }

            return notifications;
        }
    }
}
