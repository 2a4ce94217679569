/*
 * Carries a material whose item type code and description are both required strings, keyed by
 * CodigoMaterial.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Material
{
    public class MaterialDto : IDto
    {
        [Key]
        public int CodigoMaterial { get; set; }
        [Required]
        public string CodigoTipoItem { get; set; }
        [Required]
        public string DescricaoMaterial { get; set; }
    }
}
