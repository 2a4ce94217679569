/*
 * Carries a personalisation setting as a keyed description and value pair, both plain strings with
 * no validation attributes.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Application.Dto.Interfaces;

namespace Api.Empresarial.Application.Dto.Licenca
{
    public class ConfiguracoPersonalizacaoDto : IDto
    {
        [Key]
        public int CodigoConfiguracao { get; set; }
        public string DescricaoConfiguracao { get; set; }
        public string ValorConfiguracao { get; set; }
    }
}
