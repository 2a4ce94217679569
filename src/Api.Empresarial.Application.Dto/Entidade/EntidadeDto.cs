/*
 * Carries an Entidade record whose CPF/CNPJ, CEP and IE strings are required, while RG may be
 * omitted.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Entidade
{
    public class EntidadeDto : IDto
    {
        [Key]
        public int CodigoEntidade { get; set; }
        [Required]
        public string NumeroCpfcnpj { get; set; }
        [Required]
        public string NumeroCep { get; set; }
        [Required]
        public string NumeroIe { get; set; }
        public string NumeroRg { get; set; }
    }
}
