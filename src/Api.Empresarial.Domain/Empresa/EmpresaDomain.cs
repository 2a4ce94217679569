/*
 * Entity mapped by SqlServerContext, with CodigoId as its [Key] and a nullable CodigoEmpresa.
 */
using System.ComponentModel.DataAnnotations;
using Api.Empresarial.Domain.Interfaces;

namespace Api.Empresarial.Domain.Empresa
{
    public class EmpresaDomain : IDomain
    {
        [Key]
        public int CodigoId { get; set; }
        public int? CodigoEmpresa { get; set; }
    }
}
