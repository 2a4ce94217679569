/*
 * Unit tests for the purchase-invoice endpoint. Each test seeds the simulated repository with ten
 * records and calls one endpoint method with a mocked request and a real service. It wraps the
 * response in an OkObjectResult and reads its "Value" property by reflection as a
 * NotificationHandleSingle. It then checks the error flag and status code, and for most tests the
 * returned data against the repository.
 */
using System.Linq.Expressions;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaCompra;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaCompra;

public sealed class NotasCompraTest : BaseEndPointUnitTest<NotaCompraDomain, NotaCompraDto>
{
    /// <summary>
    /// Endpoint under test; it holds no dependencies and receives configuration and service on each
    /// call.
    /// </summary>
    private readonly NotasCompra _notaCompraEndPoint;
    /// <summary>
    /// Service built from the base class's shared configuration, mapper and unit of work, so its
    /// writes land in the same repository the assertions read through RepositoryTest.
    /// </summary>
    private readonly ServiceNotaCompra _serviceNotaCompra;

    /// <summary>
    /// Define a quantidade de registros a inserir no repositório simulado.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    /// <summary>
    /// Método construtor da classe.
    /// </summary>
    public NotasCompraTest()
    {
        _notaCompraEndPoint = new NotasCompra();
        _serviceNotaCompra = new ServiceNotaCompra(ConfigurationsTest, MapperTest, UnitOfWorkTest);
    }

    private protected override async void GetTest()
    {
        // Seeding ten records makes code 3 an existing entry for the lookup below.
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);
        var objetoRetorno = new OkObjectResult(await _notaCompraEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaCompra, 3));
        // The endpoint's return value is not typed here, so its "Value" property is pulled out by
        // name and cast to the handle with a single DTO result.
        var handleSingle = (NotificationHandleSingle<NotaCompraDto>)objetoRetorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        // On failure, the assertion message lists every notification the handle collected, one per
        // line.
        Assert.False(handleSingle.ContainError, string.Join(Environment.NewLine, handleSingle.Notifications));
        // Successful reads report 302 Found, not 200.
        Assert.Equal(StatusCodes.Status302Found, handleSingle.StatusCode);
        Assert.True(handleSingle.Results.CodigoEntrada == 3);
    }

    private protected override async void GetAllTest()
    {
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);
        var objetoRetorno = new OkObjectResult(await _notaCompraEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaCompra, 1));
        var handleSingle = (NotificationHandleSingle<PageResultsDomain<NotaCompraDto>>)objetoRetorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(handleSingle.ContainError, string.Join(Environment.NewLine, handleSingle.Notifications));
        Assert.Equal(StatusCodes.Status302Found, handleSingle.StatusCode);

        var quantidadeRegistrosRetorno = handleSingle.Results.QuantidadeRegistros;
        var quantidadeRegistrosBanco = await RepositoryTest.GetCount();

        // The paged result's record count must match the repository's own count, ten after
        // seeding.
        Assert.True(quantidadeRegistrosRetorno == quantidadeRegistrosBanco, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    private protected override async void AddTest()
    {
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);
        // Only the properties the DTO requires are filled, enough to pass validation on insert.
        var objetoDto = DefinirValorPropriedadesRequeridas(new NotaCompraDto());
        var objetoRetorno = new OkObjectResult(await _notaCompraEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaCompra, objetoDto));
        var handleSingle = (NotificationHandleSingle<NotaCompraDto>)objetoRetorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(handleSingle.ContainError, string.Join(Environment.NewLine, handleSingle.Notifications));
        Assert.Equal(StatusCodes.Status201Created, handleSingle.StatusCode);
        // With ten seeded records, the new entry is expected to get code 11, and the repository
        // count to rise from 10 to 11.
        Assert.Equal(11, handleSingle.Results.CodigoEntrada);
        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    private protected override async void AlterTest()
    {
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);
        var objetoDto = DefinirValorPropriedadesRequeridas(new NotaCompraDto());
        // A distinct discount value lets the assertions tell the altered record from the seeded
        // one.
        objetoDto.ValorDesconto = 10.5M;
        var objetoRetorno = new OkObjectResult(await _notaCompraEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaCompra, 5, objetoDto));
        var handleSingle = (NotificationHandleSingle<NotaCompraDto>)objetoRetorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(handleSingle.ContainError, string.Join(Environment.NewLine, handleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, handleSingle.StatusCode);
        Assert.Equal(10.5M, handleSingle.Results.ValorDesconto);

        var valorEsperado = handleSingle.Results.ValorDesconto;
        // Reading record 5 back confirms the change was persisted, not only echoed in the
        // response.
        var objetoBanco = await RepositoryTest.Get(5);

        Assert.Equal(valorEsperado, objetoBanco?.ValorDesconto);
    }

    private protected override async void PatchTest()
    {
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);
        // The patch carries the property name and its value as text; the endpoint must convert
        // "5.65" to the decimal 5.65 checked below.
        var objetoDto = new[] { new PartialDto("ValorDesconto", "5.65") };
        var objetoRetorno = new OkObjectResult(await _notaCompraEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaCompra, 7, objetoDto));
        var handleSingle = (NotificationHandleSingle<NotaCompraDto>)objetoRetorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(handleSingle.ContainError, string.Join(Environment.NewLine, handleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, handleSingle.StatusCode);
        Assert.Equal(5.65M, handleSingle.Results.ValorDesconto);

        var valorEsperado = handleSingle.Results.ValorDesconto;
        // Record 7 is read back so the stored discount matches the patched response.
        var objetoBanco = await RepositoryTest.Get(7);

        Assert.Equal(valorEsperado, objetoBanco?.ValorDesconto);
    }
}
