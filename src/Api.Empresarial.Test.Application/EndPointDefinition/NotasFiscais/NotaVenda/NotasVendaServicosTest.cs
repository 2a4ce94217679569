/*
 * Unit tests for the sales-note service endpoint. Each test seeds the test database with ten
 * records and calls one endpoint method with the mocked request, the test configuration and a real
 * service. It then pulls the notification out of the wrapped result and checks its error flag,
 * status code and payload. Where data changes, it also checks the stored values.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaVenda;
using Microsoft.AspNetCore.Mvc;
using Moq;
using XAct;
using Xunit;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaVenda;

/// <summary>
/// Fills the inherited base test contract, typed to the service-line domain and its DTO. Each test
/// method is an override of that base.
/// </summary>
public sealed class NotasVendaServicosTest : BaseEndPointUnitTest<NotaVendaServicoDomain, NotaVendaServicoDto>
{
    private readonly NotasVendaServicos _notaVendaServicoEndPoint;
    /// <summary>
    /// Real service, not a mock, so each call goes through mapping and the unit of work into the
    /// test database.
    /// </summary>
    private readonly ServiceNotaVendaServico _serviceNotaVendaServico;
    /// <summary>
    /// Seed size. Tests that check ids or counts depend on it, such as the expected 11 after one
    /// insert.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    public NotasVendaServicosTest()
    {
        _notaVendaServicoEndPoint = new NotasVendaServicos();
        // The service gets the inherited unit of work plus a second one for the parent sales-note
        // entity. Both units of work use the same Context, so data seeded for either entity is
        // visible to the service.
        _serviceNotaVendaServico = new ServiceNotaVendaServico(ConfigurationsTest, MapperTest, UnitOfWorkTest, new Infrastructure.Repository.UnitOfWork<NotaVendaDomain>(Context));
    }

    [Fact]
    private protected override async void GetTest()
    {
        //Arrange:    
        SeedRepository(new NotaVendaServicoDomain(), _quantidadeRegistrosDomain);

        //Act:         
        var result = new OkObjectResult(await _notaVendaServicoEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaServico, 3));
        // The endpoint's return value is wrapped again in OkObjectResult. Its "Value" property is
        // found by name and cast to the notification type, so renaming that property breaks every
        // test.
        var notification = (NotificationHandleSingle<NotaVendaServicoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        //Assert:
        Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
        // Reads report 302 Found rather than 200.
        Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);
        // Record 3 exists because ten records were seeded.
        Assert.True(notification.Results.CodigoId == 3);
    }

    [Fact]
    private protected override async void GetAllTest()
    {
        //Arrange:  
        SeedRepository(new NotaVendaServicoDomain(), _quantidadeRegistrosDomain);

        //Act: 
        var result = new OkObjectResult(await _notaVendaServicoEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaServico, 1));
        var notification = (NotificationHandleSingle<PageResultsDomain<NotaVendaServicoDto>>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
        var quantidadeRegistrosReturn = notification.Results.QuantidadeRegistros;
        // The paged result's total must match the database count, here 10.
        var quantidadeRegistrosDb = await RepositoryTest.GetCount();

        //Assert:
        Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
        Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);
        Assert.True(quantidadeRegistrosReturn == quantidadeRegistrosDb, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    [Fact]
    private protected override async void AddTest()
    {
        //Arrange:
        SeedRepository(new NotaVendaServicoDomain(), _quantidadeRegistrosDomain);
        // Parent sales notes are seeded too, so the new item has parent records to refer to.
        SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);
        var item = DefinirValorPropriedadesRequeridas(new NotaVendaServicoDto());

        //Act:             
        var result = new OkObjectResult(await _notaVendaServicoEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaServico, item));
        var notification = (NotificationHandleSingle<NotaVendaServicoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        //Assert:
        Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
        Assert.Equal(StatusCodes.Status201Created, notification.StatusCode);
        // Ten seeded records plus one insert give id 11 and a count of 11.
        Assert.Equal(11, notification.Results.CodigoId);
        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    [Fact]
    private protected override async void AlterTest()
    {
        //Arrange:
        SeedRepository(new NotaVendaServicoDomain(), _quantidadeRegistrosDomain);
        SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);
        var item = DefinirValorPropriedadesRequeridas(new NotaVendaServicoDto());
        // A distinct amount, so the assertions show that the change was applied.
        item.ValorTotal = 12.45M;

        //Act:
        var result = new OkObjectResult(await _notaVendaServicoEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaServico, 5, item));
        var notification = (NotificationHandleSingle<NotaVendaServicoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        //Assert:
        Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
        Assert.Equal(12.45M, notification.Results.ValorTotal);

        //Assert Banco de Dados:
        var decimalDb = (await RepositoryTest.Get(5))?.ValorTotal;
        var decimalRetorno = notification.Results.ValorTotal;
        // Compares the stored value of record 5 with the returned value, so a change that is only
        // returned and not saved fails.
        Assert.Equal(decimalDb, decimalRetorno);
    }

    [Fact]
    private protected override async void PatchTest()
    {
        //Arrange:
        SeedRepository(new NotaVendaServicoDomain(), _quantidadeRegistrosDomain, nameof(NotaVendaServicoDomain.CodigoLancamento));
        SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);
        // The patch gives the amount as a string with a dot separator. It is expected back as the
        // decimal 7.615.
        var items = new[] { new PartialDto(nameof(NotaVendaServicoDomain.ValorTotal), "7.615") };

        //Act:
        var result = new OkObjectResult(await _notaVendaServicoEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaServico, 7, items));
        var notification = (NotificationHandleSingle<NotaVendaServicoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        //Assert:
        Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
        Assert.Equal(7.615M, notification.Results.ValorTotal);

        //Assert Banco de Dados:
        var decimalDb = (await RepositoryTest.Get(7))?.ValorTotal;
        var decimalRetorno = notification.Results.ValorTotal;
        // Confirms the patched value of record 7 was saved, not only returned.
        Assert.Equal(decimalDb, decimalRetorno);
    }
}
