/*
 * Gives a service the repository, Registros, for one entity type.
 */
namespace Api.Empresarial.Domain.Core.Interface.Repository
{
    public interface IUnitOfWork<T> where T : class
    {
        IRepositoryBase<T> Registros { get; }
    }
}
