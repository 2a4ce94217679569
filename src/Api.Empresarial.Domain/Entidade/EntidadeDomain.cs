/*
 * Entity keyed by CodigoEntidade. The Numero fields are strings, so leading zeros and punctuation
 * are stored exactly as given.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Entidade
{
    public class EntidadeDomain : IDomain
    {
        [Key]
        public int CodigoEntidade { get; set; }
        public string NumeroCpfcnpj { get; set; }
        public string NumeroCep { get; set; }
        public string NumeroIe { get; set; }
        public string NumeroRg { get; set; }
    }
}
