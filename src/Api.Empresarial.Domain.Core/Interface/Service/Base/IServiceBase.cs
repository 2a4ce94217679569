/*
 * Generic contract shared by the entity services: paged listing, lookup by predicate or id, add,
 * full and partial alter, and delete. Each operation takes a NotificationHandleSingle and returns
 * it, carrying the result and any messages. ValidarRegrasNegocioAsync is the per-entity
 * business-rule hook, given the request's HTTP method and id.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;

namespace Api.Empresarial.Domain.Core.Interface.Service.Base
{
    public interface IServiceBase<Domain, Dto>
        where Domain : class
        where Dto : class
    {
        Task<NotificationHandleSingle<PageResultsDomain<Dto>>> GetAll(NotificationHandleSingle<PageResultsDomain<Dto>> notifications, int currentPage);
        Task<NotificationHandleSingle<PageResultsDomain<Dto>>> GetAll(NotificationHandleSingle<PageResultsDomain<Dto>> notifications, Expression<Func<Domain, bool>> predicate, int paginaAtual);
        Task<NotificationHandleSingle<Dto>> Get(NotificationHandleSingle<Dto> notifications, Expression<Func<Domain, bool>> predicate);
        Task<NotificationHandleSingle<Dto>> Get(NotificationHandleSingle<Dto> notifications, int id);
        Task<NotificationHandleSingle<Dto>> Add(NotificationHandleSingle<Dto> notifications, Dto dto);
        Task<NotificationHandleSingle<Dto>> Alter(NotificationHandleSingle<Dto> notifications, int id, Dto dto);
        Task<NotificationHandleSingle<Dto>> Delete(NotificationHandleSingle<Dto> notifications, int id);
        /// <summary>
        /// Unlike the other members, it takes the repository explicitly and returns the page
        /// without notifications.
        /// </summary>
        Task<PageResultsDomain<Dto>> GetPaged(IRepositoryBase<Domain> context, int CurrentPage, Expression<Func<Domain, bool>> predicate = null);
        /// <summary>
        /// Receives only the property name and value pairs that were sent, matching the PATCH path
        /// of ValidateProperties.
        /// </summary>
        Task<NotificationHandleSingle<Dto>> AlterPartial(NotificationHandleSingle<Dto> notifications, int id, PartialDto[] partialDto);
        Task<NotificationHandleSingle<Dto>> ValidarRegrasNegocioAsync(Dto dto, NotificationHandleSingle<Dto> notifications, HttpMethod metodoHttp, int id);
        Task<NotificationHandleSingle<Dto>> AddNoIdentity(NotificationHandleSingle<Dto> notifications, Dto dto);
    }
}
