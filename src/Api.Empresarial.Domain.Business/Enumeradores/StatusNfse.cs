/*
 * NFS-e statuses Gerada and Autorized, with implicit values 0 and 1.
 */
namespace Api.Empresarial.Domain.Business.Enumeradores
{
    public enum StatusNfse
    {
        Gerada,
        Autorized
    }
}
