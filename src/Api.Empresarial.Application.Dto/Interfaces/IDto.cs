/*
 * Empty marker interface implemented by every entity DTO here, though not by PartialDto.
 */
namespace Api.Empresarial.Application.Dto.Interfaces
{
    public interface IDto
    {
    }
}
