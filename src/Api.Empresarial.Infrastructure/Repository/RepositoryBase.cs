/*
 * Generic EF Core repository over one DbSet of the injected context; reads, change tracking and
 * saving all go through that context. Key lookups and paging read the key name from the model at
 * run time, so entities need no shared base type. Writes only mark entities: nothing reaches the
 * database before SaveChanges, and RollBack drops the unsaved marks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Api.Empresarial.Infrastructure.Repository
{
    public class RepositoryBase<TContext, T> : IRepositoryBase<T>
        where TContext : DbContext
        where T : class
    {
        private readonly TContext _context;
        private readonly DbSet<T> _registros;

        #region Construtores
        public RepositoryBase(TContext context)
        {
            _context = context;
            _registros = context.Set<T>();
        }
        #endregion

        #region Consultas
        public IQueryable<T> Get(Expression<Func<T, bool>> predicate)
        {
            return _registros.Where(predicate);
        }

        /// <summary>
        /// FindAsync returns an instance that is already tracked without querying, and null when no
        /// row has that key.
        /// </summary>
        public async Task<T> Get(int id)
        {
            return await _registros.FindAsync(id);
        }

        public async Task<List<T>> GetNoTracking(Expression<Func<T, bool>> predicate)
        {
            return await _registros.AsNoTracking().Where(predicate).ToListAsync();
        }

        /// <summary>
        /// Filters on the key name taken from the model, so any key property name works. Returns
        /// null when no row matches.
        /// </summary>
        public async Task<T> GetNoTracking(int id)
        {
            return await _registros.AsNoTracking().FirstOrDefaultAsync(x => EF.Property<int>(x, NomeChave) == id);
        }

        public async Task<int> GetCount(Expression<Func<T, bool>> predicate = null)
        {
            return predicate == null ? await _registros.CountAsync() : await _registros.CountAsync(predicate);
        }

        /// <summary>
        /// Ordering by key keeps pages stable: skip 20 and take 10 gives rows 21 to 30 by key. A
        /// null predicate pages over all rows.
        /// </summary>
        public IQueryable<T> GetPaged(int skip, int take, Expression<Func<T, bool>> predicate)
        {
            var registros = predicate == null ? _registros.AsNoTracking() : _registros.AsNoTracking().Where(predicate);
            return registros.OrderBy(x => EF.Property<int>(x, NomeChave)).Skip(skip).Take(take);
        }
        #endregion

        #region Alterações
        public async Task<EntityEntry<T>> Add(T entidade)
        {
            return await _registros.AddAsync(entidade);
        }

        public EntityEntry<T> Alter(T entidade)
        {
            // Detaching first lets Update attach this instance even when another instance with the
            // same key was loaded earlier in this context.
            DesanexarOutraInstancia(entidade);
            return _registros.Update(entidade);
        }

        public EntityEntry<T> Delete(T entidade)
        {
            DesanexarOutraInstancia(entidade);
            return _registros.Remove(entidade);
        }

        public async Task<int> SaveChanges()
        {
            return await _context.SaveChangesAsync();
        }

        public void RollBack()
        {
            _context.ChangeTracker.Clear();
        }

        /// <summary>
        /// Disposes the context that every repository in the same scope shares.
        /// </summary>
        public void Dispose()
        {
            _context.Dispose();
        }
        #endregion

        /// <summary>
        /// Only the first key property is read, so the key lookups assume a single int key.
        /// </summary>
        private string NomeChave => _context.Model.FindEntityType(typeof(T)).FindPrimaryKey().Properties[0].Name;

        // O contexto pode já rastrear outra instância com a mesma chave (lida antes na mesma requisição)
        private void DesanexarOutraInstancia(T entidade)
        {
            var chave = _context.Entry(entidade).Property(NomeChave).CurrentValue;
            var rastreado = _registros.Local.FindEntryUntyped(new[] { chave });
            // Example: Get(5) tracks object A, then Alter(B) with key 5 detaches A so that Update
            // can attach B. If B itself is already tracked, nothing changes.
            if (rastreado != null && !ReferenceEquals(rastreado.Entity, entidade))
            {
                rastreado.State = EntityState.Detached;
            }
        }
    }
}
