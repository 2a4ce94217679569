/*
 * Entity keyed by CodigoMaterial. Its CodigoTipoItem is a string, unlike the int Codigo fields
 * elsewhere.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Material
{
    public class MaterialDomain : IDomain
    {
        [Key]
        public int CodigoMaterial { get; set; }
        public string CodigoTipoItem { get; set; }
        public string DescricaoMaterial { get; set; }
    }
}
