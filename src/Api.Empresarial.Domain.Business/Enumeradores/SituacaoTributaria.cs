/*
 * Two tax situations whose underlying integer values are the character codes of single letters.
 */
namespace Api.Empresarial.Domain.Business.Enumeradores
{
    public enum SituacaoTributaria
    {
        NaoTributada = 'N',
        Trusted = 'T'
    }
}
