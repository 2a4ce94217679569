/*
 * Operation types Interna and Credito, with implicit values 0 and 1.
 */
namespace Api.Empresarial.Domain.Business.Enumeradores
{
    public enum TipoOperacao
    {
        Interna,
        Credito
    }
}
