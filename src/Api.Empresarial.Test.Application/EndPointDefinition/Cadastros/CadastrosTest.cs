/*
 * Drives the Empresas, Entidades and ConfiguracoesPersonalizacao endpoints through services
 * resolved from the real IoC container, not hand-built ones. Each request carries a bearer JWT
 * built from the test configuration with the mandatory claims for "1". Each result is unwrapped by
 * reading its Value property as a NotificationHandleSingle, then checked for status and
 * notifications.
 */
using Api.Empresarial.Application.Dto.Empresa;
using Api.Empresarial.Application.Dto.Entidade;
using Api.Empresarial.Application.Dto.Licenca;
using Api.Empresarial.Application.EndPointDefinition.Empresa;
using Api.Empresarial.Application.EndPointDefinition.Entidade;
using Api.Empresarial.Application.EndPointDefinition.Licenca;
using Api.Empresarial.Domain.Core.Interface.Service.Empresa;
using Api.Empresarial.Domain.Core.Interface.Service.Entidade;
using Api.Empresarial.Domain.Core.Interface.Service.Licenca;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Cadastros;

/// <summary>
/// Empresas, Entidades e ConfiguracoesPersonalizacao com os services da IoC, num banco em memória próprio
/// </summary>
public sealed class CadastrosTest : BaseUnitTest
{
    private readonly IServiceProvider _servicos;
    private readonly HttpRequest _request;

    public CadastrosTest()
    {
        // Set before LoadIoc and before the provider is built, so each test instance gets its own
        // database name. Without this, inserts from one fact could leak into another and make the
        // first Add of a duplicate pair fail.
        Builder.Configuration["Connections:InMemoryDatabase"] = Guid.NewGuid().ToString();
        InfrastructureConfigureIoc.LoadIoc(Builder.Services, ConfigurationsTest);
        // A single scope is kept for the whole test, so every service resolved in one fact comes
        // from the same scope.
        _servicos = Builder.Services.BuildServiceProvider().CreateScope().ServiceProvider;

        _request = new DefaultHttpContext().Request;
        // A valid token is needed on every call; the endpoints check the Authorization header
        // before reaching the service.
        _request.Headers.Authorization = $"Bearer {TokenJwt.GenerateTokenJwt(ConfigurationsTest, TokenJwt.GenerateClaimsMandatorys(ConfigurationsTest, "1"))}";
    }

    [Fact(DisplayName = "Add Empresa com CodigoEmpresa já cadastrado")]
    public async Task AddEmpresaDuplicadaTest()
    {
        var endPoint = new Empresas();
        var service = _servicos.GetRequiredService<IServiceEmpresa>();

        // Both calls send CodigoEmpresa 123 to the same database. The first must return 201 and
        // the second must return 409 because the key is already taken.
        var primeira = Notificacoes<EmpresaDto>(await endPoint.Add(_request, ConfigurationsTest, service, new EmpresaDto { CodigoEmpresa = 123 }));
        var segunda = Notificacoes<EmpresaDto>(await endPoint.Add(_request, ConfigurationsTest, service, new EmpresaDto { CodigoEmpresa = 123 }));

        Assert.Equal(StatusCodes.Status201Created, primeira.StatusCode);
        Assert.Equal(StatusCodes.Status409Conflict, segunda.StatusCode);
    }

    [Fact(DisplayName = "Add Entidade com CPF/CNPJ, CEP, IE e RG inválidos")]
    public async Task AddEntidadeInvalidaTest()
    {
        var entidadeDto = new EntidadeDto { NumeroCpfcnpj = "123", NumeroCep = "12345678", NumeroIe = "IE-A", NumeroRg = "RG" };

        // Each of the four invalid fields (CPF/CNPJ, CEP, IE and RG) is expected to add its own
        // ValidarRegrasNegocio notification. Together they produce a 409 instead of a 201.
        var notifications = Notificacoes<EntidadeDto>(await new Entidades().Add(_request, ConfigurationsTest, _servicos.GetRequiredService<IServiceEntidade>(), entidadeDto));

        Assert.Equal(StatusCodes.Status409Conflict, notifications.StatusCode);
        Assert.Equal(4, notifications.Notifications.Count(x => x.Key == "ValidarRegrasNegocio"));
    }

    [Fact(DisplayName = "Add e Get ConfiguracaoPersonalizacao")]
    public async Task AddGetConfiguracaoPersonalizacaoTest()
    {
        var endPoint = new ConfiguracoesPersonalizacao();
        var service = _servicos.GetRequiredService<IServiceConfiguracoPersonalizacao>();

        var adicionada = Notificacoes<ConfiguracoPersonalizacaoDto>(await endPoint.Add(_request, ConfigurationsTest, service, new ConfiguracoPersonalizacaoDto { DescricaoConfiguracao = "Tema", ValorConfiguracao = "Escuro" }));
        // The Get uses the key returned by Add, so this also checks that Add fills
        // CodigoConfiguracao in its result.
        var consultada = Notificacoes<ConfiguracoPersonalizacaoDto>(await endPoint.Get(_request, ConfigurationsTest, service, adicionada.Results.CodigoConfiguracao));

        Assert.Equal(StatusCodes.Status302Found, consultada.StatusCode);
        Assert.Equal("Escuro", consultada.Results.ValorConfiguracao);
    }

    /// <summary>
    /// Reads the Value property of the endpoint result by reflection and casts it. The cast throws
    /// if the payload is a NotificationHandleSingle of another type.
    /// </summary>
    private static NotificationHandleSingle<T> Notificacoes<T>(IResult resultado)
    {
        return (NotificationHandleSingle<T>)resultado.GetObjectPropertyValues()["Value"];
    }
}
