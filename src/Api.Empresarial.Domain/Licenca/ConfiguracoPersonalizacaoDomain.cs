/*
 * Entity holding one configuration entry as description and value strings, keyed by
 * CodigoConfiguracao. The value stays text whatever it holds.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Licenca
{
    public class ConfiguracoPersonalizacaoDomain : IDomain
    {
        [Key]
        public int CodigoConfiguracao { get; set; }
        public string DescricaoConfiguracao { get; set; }
        public string ValorConfiguracao { get; set; }
    }
}
