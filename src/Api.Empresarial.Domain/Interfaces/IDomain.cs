/*
 * Empty marker interface: SqlServerContext maps each class implementing it, and startup pairs each
 * one with a Dto.
 */
namespace Api.Empresarial.Domain.Interfaces
{
    public interface IDomain
    {
    }
}
