/*
 * Generic base that turns a domain type, its DTO and its service into a set of HTTP endpoints.
 * Every handler goes through Executar, which first validates the bearer token from the
 * Authorization header and only then runs the service call, receiving a notification handler and
 * the token's claims. Add and Alter also copy claims into the DTO and run ValidarAntesDeGravar
 * before saving, while Patch leaves all validation to the service. Executar then picks the HTTP
 * status from the handler's state and serialises the whole handler, notifications and result
 * included, as the response body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Threading.Tasks;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using Api.Empresarial.SharedLibraryClasses.Helpers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Application.EndPointDefinition.Base
{
    // A rota de cada recurso é o nome da sua classe: /Materiais, /OrdensCompra, ...
    public abstract class EndPointBase<Domain, Dto, Service> : IEndPointDefinition
        where Domain : class
        where Dto : class
        where Service : IServiceBase<Domain, Dto>
    {
        /// <summary>
        /// Maps six routes under the class name; for example Pedidos gets GET and POST on /Pedidos
        /// plus GET, PUT, PATCH and DELETE on /Pedidos/{id}.
        /// </summary>
        public void DefinirEndPoints(IEndpointRouteBuilder app)
        {
            var rota = "/" + GetType().Name;
            app.MapGet(rota, GetAll);
            app.MapGet(rota + "/{id}", Get);
            app.MapPost(rota, Add);
            app.MapPut(rota + "/{id}", Alter);
            app.MapPatch(rota + "/{id}", Patch);
            app.MapDelete(rota + "/{id}", Delete);
        }

        #region EndPoints
        public Task<IResult> Get(HttpRequest request, IConfiguration configuration, Service service, int id)
        {
            return Executar<Dto>(request, configuration, CustomStatusCode.Found, CustomStatusCode.BadRequest,
                (notifications, claims) => service.Get(notifications, id));
        }

        /// <summary>
        /// page defaults to 1 when the request gives none, and the result is a page wrapper of DTOs
        /// rather than a single DTO.
        /// </summary>
        public Task<IResult> GetAll(HttpRequest request, IConfiguration configuration, Service service, int page = 1)
        {
            return Executar<PageResultsDomain<Dto>>(request, configuration, CustomStatusCode.Found, CustomStatusCode.BadRequest,
                (notifications, claims) => service.GetAll(notifications, page));
        }

        public Task<IResult> Add(HttpRequest request, IConfiguration configuration, Service service, Dto dto)
        {
            return Executar<Dto>(request, configuration, CustomStatusCode.Created, CustomStatusCode.BadRequest, async (notifications, claims) =>
            {
                // Claims from the validated token are written into the DTO before validation, so
                // the object that is checked and saved already carries them.
                Validate.FillEntityUser(dto, claims, configuration);
                notifications = await ValidarAntesDeGravar(service, dto, notifications, HttpMethod.Post, null);
                // The service saves only when validation left no notification; otherwise the
                // notifications return as they are, and Executar applies BadRequest unless a
                // status was already set.
                return notifications.ContainError ? notifications : await service.Add(notifications, dto);
            });
        }

        public Task<IResult> Alter(HttpRequest request, IConfiguration configuration, Service service, int id, Dto dto)
        {
            return Executar<Dto>(request, configuration, CustomStatusCode.Accepted, CustomStatusCode.BadRequest, async (notifications, claims) =>
            {
                Validate.FillEntityUser(dto, claims, configuration);
                // PUT passes the route id, so the property checks and business rules see the
                // record being changed, whereas Add passes null, which reaches the rules as 0.
                notifications = await ValidarAntesDeGravar(service, dto, notifications, HttpMethod.Put, id);
                return notifications.ContainError ? notifications : await service.Alter(notifications, id, dto);
            });
        }

        public Task<IResult> Patch(HttpRequest request, IConfiguration configuration, Service service, int id, PartialDto[] partialDto)
        {
            // AlterPartial valida as propriedades e as regras de negócio
            return Executar<Dto>(request, configuration, CustomStatusCode.Accepted, CustomStatusCode.NoContent,
                (notifications, claims) => service.AlterPartial(notifications, id, partialDto));
        }

        public Task<IResult> Delete(HttpRequest request, IConfiguration configuration, Service service, int id)
        {
            return Executar<Dto>(request, configuration, CustomStatusCode.Ok, CustomStatusCode.BadRequest,
                (notifications, claims) => service.Delete(notifications, id));
        }
        #endregion

        // Como o AlterPartial: primeiro as propriedades do DTO, depois as regras de negócio do service
        private static async Task<NotificationHandleSingle<Dto>> ValidarAntesDeGravar(Service service, Dto dto, NotificationHandleSingle<Dto> notifications, HttpMethod metodoHttp, int? id)
        {
            // The business rules run only after every property check passes, so an invalid DTO
            // never reaches ValidarRegrasNegocioAsync.
            Validate.ValidateProperties(dto, ref notifications, id);
            if (notifications.ContainError)
            {
                return notifications;
            }

            return await service.ValidarRegrasNegocioAsync(dto, notifications, metodoHttp, id ?? 0);
        }

        // Valida o token, executa a ação e define o código de retorno: o de sucesso, o que a regra de negócio definiu ou o de erro
        private static async Task<IResult> Executar<T>(HttpRequest request, IConfiguration configuration, CustomStatusCode sucesso, CustomStatusCode erro,
            Func<NotificationHandleSingle<T>, List<Claim>, Task<NotificationHandleSingle<T>>> acao)
        {
            // A fresh handler per request; its StatusCode starts at 0, which later means no status
            // has been chosen yet.
            var notifications = new NotificationHandleSingle<T>();
            var token = TokenJwt.ValidateToken(configuration, request.Headers.Authorization);
            if (token.ContainError)
            {
                // Only the messages are copied from the token result, so the Unauthorized code is
                // set again on this handler before returning without running the action.
                token.Notifications.ForEach(notifications.AddNotificationMessage);
                notifications.DefinitionStatusCode((int)CustomStatusCode.Unauthorized);
                return Results.Json(notifications, statusCode: notifications.StatusCode);
            }

            // Status rule: no notifications gives the success code; with errors, a code already
            // set by the service is kept and 0 falls back to the error code. For example a clean
            // Delete ends as Ok, while a failing Add whose rules set no code ends as BadRequest.
            notifications = await acao(notifications, token.Results.ToList());
            if (!notifications.ContainError)
                notifications.DefinitionStatusCode((int)sucesso);
            else if (notifications.StatusCode == 0)
                notifications.DefinitionStatusCode((int)erro);

            // O código vai na resposta; um 204 não leva corpo, então o PATCH recusado responde 200 para não perder as notificações
            return notifications.StatusCode == (int)CustomStatusCode.NoContent ? Results.Ok(notifications) : Results.Json(notifications, statusCode: notifications.StatusCode);
        }
    }
}
