/*
 * Carries an Empresa record; CodigoEmpresa is nullable, so [Required] can reject a missing value.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Empresa
{
    public class EmpresaDto : IDto
    {
        [Key]
        public int CodigoId { get; set; }
        [Required]
        public int? CodigoEmpresa { get; set; }
    }
}
