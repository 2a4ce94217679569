/*
 * Exercises the production-order consumption endpoint against a seeded test repository, with one
 * override each for Get, GetAll, Add, Alter and Patch. Each test first seeds ten consumption
 * records. It then calls the endpoint with the mocked request, the test configuration and the
 * service built in the constructor. The returned result is unwrapped by reflection into a
 * NotificationHandleSingle. The test asserts that there are no error notifications, that the
 * status code and payload are the expected ones, and for writes that the same value is read back
 * through RepositoryTest.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Application.EndPointDefinition.OrdemProducao;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.OrdemProducao;
using Api.Empresarial.Domain.Services.OrdemProducao;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemProducao;

/// <summary>Classe que instancia a definição da API de <see cref="OrdemProducaoConsumoDomain"/>.</summary>
public sealed class OrdensProducaoConsumoTest : BaseEndPointUnitTest<OrdemProducaoConsumoDomain, OrdemProducaoConsumoDto>
{
    #region Campos

    /// <summary>Instância do End Point.</summary>
    private readonly OrdensProducaoConsumo _OrdemProducaoConsumosEndPoint;

    /// <summary>Serviço de domínio para manipular os dados. </summary>
    private readonly ServiceOrdemProducaoConsumo _serviceOrdemProducaoConsumo;

    /// <summary>Quantidade de registros referente a entidade a ser inseridos.</summary>
    private const int _quantidadeRegistrosDomain = 10;

    #endregion

    #region Construtores

    /// <summary>Construtor definindo as instâncias que serão usadas no End Point.</summary>
    public OrdensProducaoConsumoTest()
    {
        // The endpoint has no constructor arguments; every dependency it needs is passed into each
        // call by the tests below.
        _OrdemProducaoConsumosEndPoint = new OrdensProducaoConsumo();
        // The service gets a second unit of work typed for OrdemProducaoDomain, built on the same
        // Context the base class exposes, so it works over the same data the tests seed.
        _serviceOrdemProducaoConsumo = new ServiceOrdemProducaoConsumo(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<OrdemProducaoDomain>(Context));
    }

    #endregion

    #region Helpers

    /// <summary>Realiza testes do método Get.</summary>
    private protected override async void GetTest()
    {
        // Arrange.
        base.SeedRepository(new OrdemProducaoConsumoDomain(), _quantidadeRegistrosDomain, default);

        // Act.
        var iResult = await _OrdemProducaoConsumosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducaoConsumo, 3);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        // The result is wrapped in OkObjectResult only to reach it as an object. Its property
        // named "Value" is then read by reflection and cast to the typed notification. First
        // throws if no such property exists, and the cast throws if the payload has another type.
        var notificationHandleSingle = (NotificationHandleSingle<OrdemProducaoConsumoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        // The joined notifications become the failure message, so a failing run shows why the
        // endpoint reported an error.
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        // A successful Get is reported as 302 Found, not 200.
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        // Asking for key 3 out of ten seeded records relies on the seeded keys running from 1, as
        // the Add test's expected key of 11 also does.
        Assert.True(notificationHandleSingle.Results.CodigoId == 3);
    }

    /// <summary>Realiza testes do método GetAll.</summary>
    private protected override async void GetAllTest()
    {
        // Arrange.
        base.SeedRepository(new OrdemProducaoConsumoDomain(), _quantidadeRegistrosDomain, default);

        // Act.
        var iResult = await _OrdemProducaoConsumosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducaoConsumo, 1);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        // For GetAll the payload is a page of DTOs rather than a single DTO.
        var notificationHandleSingle = (NotificationHandleSingle<PageResultsDomain<OrdemProducaoConsumoDto>>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        var quantidadeFiltrada = notificationHandleSingle.Results.QuantidadeRegistros;

        // QuantidadeRegistros from page 1 must equal the repository count, which is ten after
        // seeding.
        var quantidadeBancoDados = await RepositoryTest.GetCount();

        Assert.True(quantidadeFiltrada == quantidadeBancoDados, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    /// <summary>Realiza testes do método Add.</summary>
    private protected override async void AddTest()
    {
        // Arrange.
        base.SeedRepository(new OrdemProducaoConsumoDomain(), _quantidadeRegistrosDomain, default);

        // Production orders are seeded only in the write tests; Get and GetAll seed consumption
        // records alone.
        SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain, default);

        // DefinirValorPropriedadesRequeridas fills the required properties of a fresh DTO so that
        // it can pass validation.
        var items = DefinirValorPropriedadesRequeridas(new OrdemProducaoConsumoDto());

        // Act.
        var iResult = await _OrdemProducaoConsumosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducaoConsumo, items);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<OrdemProducaoConsumoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        // Creation is reported as 201 Created.
        Assert.Equal(StatusCodes.Status201Created, notificationHandleSingle.StatusCode);

        // Ten seeded records plus the new one give the key 11 and a total count of 11.
        Assert.Equal(11, notificationHandleSingle.Results.CodigoId);

        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    /// <summary>Realiza testes do método Alter.</summary>
    private protected override async void AlterTest()
    {
        // Arrange.
        base.SeedRepository(new OrdemProducaoConsumoDomain(), _quantidadeRegistrosDomain, default);

        SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain, default);

        var item = DefinirValorPropriedadesRequeridas(new OrdemProducaoConsumoDto());

        // A value that differs from the seeded data lets the test show that the update took
        // effect.
        item.ValorCustoMedio = 11583.15M;

        // Act.
        var iResult = await _OrdemProducaoConsumosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducaoConsumo, 5, item);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<OrdemProducaoConsumoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);

        Assert.Equal(11583.15M, notificationHandleSingle.Results.ValorCustoMedio);

        var resultadoEsperado = notificationHandleSingle.Results.ValorCustoMedio;

        // Record 5 is the one altered. The null-conditional means a missing record yields null, so
        // Equal fails instead of throwing.
        var resultadoBancoDados = (await RepositoryTest.Get(5))?.ValorCustoMedio;

        Assert.Equal(resultadoEsperado, resultadoBancoDados);
    }

    /// <summary>Realiza testes do método Patch.</summary>
    private protected override async void PatchTest()
    {
        // Arrange.
        SeedRepository(new OrdemProducaoConsumoDomain(), _quantidadeRegistrosDomain, "CodigoEntrada");

        // In this test the consumption records were seeded with "CodigoEntrada" as the third
        // argument, whereas every other seeding call passes default.
        SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain, default);

        // Each PartialDto pairs a property name with its value as text. The text "11583.15" must
        // come back as the decimal 11583.15M in both the response and the stored record.
        PartialDto[] items =
        [
            new PartialDto("ValorCustoMedio", "11583.15"),
        ];

        // Act.
        var iResult = await _OrdemProducaoConsumosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducaoConsumo, 7, items);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<OrdemProducaoConsumoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);

        Assert.Equal(11583.15M, notificationHandleSingle.Results.ValorCustoMedio);

        var resultadoEsperado = notificationHandleSingle.Results.ValorCustoMedio;

        // Record 7 is the patched one, and it is read back to compare with the response.
        var resultadoBancoDados = (await RepositoryTest.Get(7))?.ValorCustoMedio;

        Assert.Equal(resultadoEsperado, resultadoBancoDados);
    }

    #endregion
}
