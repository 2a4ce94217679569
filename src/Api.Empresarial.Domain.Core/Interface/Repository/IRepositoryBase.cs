/*
 * Repository contract for one entity type: filtered, by-id and paged reads, tracked and untracked,
 * plus add, alter, delete, count, save and rollback. Get by predicate returns a query not yet run,
 * while GetNoTracking returns a loaded list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Api.Empresarial.Domain.Core.Interface.Repository
{
    public interface IRepositoryBase<T> where T : class
    {
        IQueryable<T> Get(Expression<Func<T, bool>> predicate);
        Task<T> Get(int id);
        Task<List<T>> GetNoTracking(Expression<Func<T, bool>> predicate);
        Task<T> GetNoTracking(int id);
        Task<EntityEntry<T>> Add(T entidade);
        EntityEntry<T> Alter(T entidade);
        EntityEntry<T> Delete(T entidade);
        Task<int> SaveChanges();
        Task<int> GetCount(Expression<Func<T, bool>> predicate = null);
        IQueryable<T> GetPaged(int skip, int take, Expression<Func<T, bool>> predicate);
        void RollBack();
        void Dispose();
    }
}
