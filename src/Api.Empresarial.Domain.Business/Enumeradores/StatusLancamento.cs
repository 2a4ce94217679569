/*
 * Entry statuses with implicit values 0, 1 and 2; NotaVendaDto.CodigoStatus holds one of them.
 */
namespace Api.Empresarial.Domain.Business.Enumeradores
{
    public enum StatusLancamento
    {
        Inativo,
        Recebido,
        Conciliado
    }
}
