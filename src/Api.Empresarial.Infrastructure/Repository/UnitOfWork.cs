/*
 * Wraps one RepositoryBase per entity type over the injected SqlServerContext and exposes it as
 * Registros. It adds no saving logic of its own.
 */
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Infrastructure.Context;

namespace Api.Empresarial.Infrastructure.Repository
{
    public class UnitOfWork<T> : IUnitOfWork<T> where T : class
    {
        public UnitOfWork(SqlServerContext context)
        {
            Registros = new RepositoryBase<SqlServerContext, T>(context);
        }

        public IRepositoryBase<T> Registros { get; }
    }
}
