/*
 * Tests the order endpoint with the same pattern used for the other entities: seed ten orders,
 * call one endpoint operation through the mocked request, unwrap the result by reflection into a
 * NotificationHandleSingle, and check its error flag, status code and data. Get, GetAll, Add,
 * Alter and Patch each have their own override. Unlike the consumption tests, no related entity is
 * seeded, and the service is built from configuration, mapper and unit of work only. Writes are
 * checked by reading the affected record back through RepositoryTest.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Application.EndPointDefinition.Pedido;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Pedido;
using Api.Empresarial.Domain.Services.Pedido;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Pedido;

/// <summary>Classe que instancia a definição da API de <see cref="PedidoDomain"/>.</summary>
public sealed class PedidosTest : BaseEndPointUnitTest<PedidoDomain, PedidoDto>
{
    #region Campos

    /// <summary>Instância do End Point.</summary>
    private readonly Pedidos _pedidosEndPoint;

    /// <summary>Serviço de domínio para manipular os dados. </summary>
    private readonly ServicePedido _servicePedido;

    /// <summary>Quantidade de registros referente a entidade a ser inseridos.</summary>
    private const int _quantidadeRegistrosDomain = 10;

    #endregion

    #region Construtores

    /// <summary>Construtor definindo as instâncias que serão usadas no End Point.</summary>
    public PedidosTest()
    {
        // The endpoint is stateless here; its dependencies are supplied again on each call.
        _pedidosEndPoint = new Pedidos();
        // The service uses just the shared test configuration, mapper and unit of work, with no
        // second repository.
        _servicePedido = new ServicePedido(ConfigurationsTest, MapperTest, UnitOfWorkTest);
    }

    #endregion

    #region Helpers

    /// <summary>Realiza testes do método Get.</summary>
    private protected override async void GetTest()
    {
        // Arrange.
        base.SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain, default);

        // Act.
        var iResult = await _pedidosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _servicePedido, 3);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        // The property named "Value" is pulled out of the wrapped result and cast to the typed
        // notification. A different payload type makes the cast throw.
        var notificationHandleSingle = (NotificationHandleSingle<PedidoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        // A successful Get answers 302 Found.
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        // CodigoPedido is the key checked here, and 3 falls inside the ten seeded records.
        Assert.True(notificationHandleSingle.Results.CodigoPedido == 3);
    }

    /// <summary>Realiza testes do método GetAll.</summary>
    private protected override async void GetAllTest()
    {
        // Arrange.
        base.SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain, default);

        // Act.
        var iResult = await _pedidosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _servicePedido, 1);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        // GetAll wraps a page of order DTOs in the notification.
        var notificationHandleSingle = (NotificationHandleSingle<PageResultsDomain<PedidoDto>>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        var quantidadeFiltrada = notificationHandleSingle.Results.QuantidadeRegistros;

        // The reported QuantidadeRegistros for page 1 is compared with the full repository count
        // of ten.
        var quantidadeBancoDados = await RepositoryTest.GetCount();

        Assert.True(quantidadeFiltrada == quantidadeBancoDados, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    /// <summary>Realiza testes do método Add.</summary>
    private protected override async void AddTest()
    {
        // Arrange.
        base.SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain, default);

        // Only the required properties are filled, which is enough for the order to be accepted.
        var items = DefinirValorPropriedadesRequeridas(new PedidoDto());

        // Act.
        var iResult = await _pedidosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _servicePedido, items);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<PedidoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status201Created, notificationHandleSingle.StatusCode);

        // Ten seeded orders plus the new one give the code 11 and a count of 11.
        Assert.Equal(11, notificationHandleSingle.Results.CodigoPedido);

        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    /// <summary>Realiza testes do método Alter.</summary>
    private protected override async void AlterTest()
    {
        // Arrange.
        base.SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain, default);

        var item = DefinirValorPropriedadesRequeridas(new PedidoDto());

        // This new material value is what the update of order 5 must carry through.
        item.ValorMateriais = 13.15M;

        // Act.
        var iResult = await _pedidosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _servicePedido, 5, item);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<PedidoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);

        Assert.Equal(13.15M, notificationHandleSingle.Results.ValorMateriais);

        var resultadoEsperado = notificationHandleSingle.Results.ValorMateriais;

        // A missing order 5 yields null, and Equal then fails against 13.15M.
        var resultadoBancoDados = (await RepositoryTest.Get(5))?.ValorMateriais;

        Assert.Equal(resultadoEsperado, resultadoBancoDados);
    }

    /// <summary>Realiza testes do método Patch.</summary>
    private protected override async void PatchTest()
    {
        // Arrange.
        base.SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain, default);

        // The value is sent as the text "113.15" and must arrive as the decimal 113.15M.
        PartialDto[] items =
        [
            new PartialDto("ValorMateriais", "113.15"),
        ];

        // Act.
        var iResult = await _pedidosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _servicePedido, 7, items);

        // Assert.
        var okObjectResult = new OkObjectResult(iResult);

        var notificationHandleSingle = (NotificationHandleSingle<PedidoDto>)okObjectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));

        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);

        Assert.Equal(113.15M, notificationHandleSingle.Results.ValorMateriais);

        var resultadoEsperado = notificationHandleSingle.Results.ValorMateriais;

        // Order 7 is read back to confirm that the stored value matches the patched response.
        var resultadoBancoDados = (await RepositoryTest.Get(7))?.ValorMateriais;

        Assert.Equal(resultadoEsperado, resultadoBancoDados);
    }

    #endregion
}
