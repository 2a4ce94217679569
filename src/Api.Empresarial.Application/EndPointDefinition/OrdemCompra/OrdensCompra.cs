/*
 * Exposes /OrdensCompra with EndPointBase's CRUD and PATCH routes, passing OrdemCompraDto through
 * IServiceOrdemCompra for OrdemCompraDomain.
 */
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain.Core.Interface.Service.OrdemCompra;
using Api.Empresarial.Domain.OrdemCompra;

namespace Api.Empresarial.Application.EndPointDefinition.OrdemCompra
{
    public class OrdensCompra : EndPointBase<OrdemCompraDomain, OrdemCompraDto, IServiceOrdemCompra>
    {
    }
}
