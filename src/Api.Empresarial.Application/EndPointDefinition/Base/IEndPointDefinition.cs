/*
 * Contract for a type that registers its own HTTP routes on an endpoint route builder.
 */
using Microsoft.AspNetCore.Routing;

namespace Api.Empresarial.Application.EndPointDefinition.Base
{
    public interface IEndPointDefinition
    {
        void DefinirEndPoints(IEndpointRouteBuilder app);
    }
}
