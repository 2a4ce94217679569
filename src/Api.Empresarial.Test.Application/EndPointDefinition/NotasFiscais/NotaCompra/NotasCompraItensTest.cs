/*
 * Unit tests for the purchase-note item endpoint. Each test seeds the repository with ten item
 * records, calls one endpoint method with the mocked request, the test configuration and a service
 * built over the test unit of work, then unwraps the endpoint's answer into a notification
 * wrapper. The tests check its error flag, its HTTP status and its payload. The write tests also
 * read the repository afterwards to confirm the change was persisted.
 */
#region

using System.Linq.Expressions;
using System.Net;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaCompra;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.NotasFiscais.NotaCompra;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaCompra;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using XAct;
using Xunit;
using Assert = Xunit.Assert;

#endregion

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaCompra;

/// <summary>
/// The generic arguments bind the base class to the item domain and DTO, so RepositoryTest here
/// counts and reads item records, not purchase notes.
/// </summary>
public sealed class NotasCompraItensTest : BaseEndPointUnitTest<NotaCompraItemDomain, NotaCompraItemDto>
{
    #region Properties
    
    /// <summary>
    ///     Instance do EndPoint NotasCompraItens
    /// </summary>
    private readonly NotasCompraItens _notaCompraItemEndPoint;
    
    /// <summary>
    ///     Instance do service do domain NotaCompraItemDomain
    /// </summary>
    private readonly ServiceNotaCompraItem _serviceNotaCompraItem;
    
    /// <summary>
    ///     Quantidade de registros do domain NotaCompraItemDomain
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    #endregion Properties

    #region class methods

    public NotasCompraItensTest()
    {
        _notaCompraItemEndPoint = new NotasCompraItens();
        // The service gets a second unit of work for the parent purchase-note domain over the same
        // Context, so it sees the parent notes that the write tests seed into that context.
        _serviceNotaCompraItem = new ServiceNotaCompraItem(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<NotaCompraDomain>(Context));
    }

    #endregion class methods

    #region test methods

    /// <summary>
    /// Reads item 3, which lies inside the ten seeded records; the add test shows seeded ids run
    /// from 1 to 10.
    /// </summary>
    [Fact]
    private protected override async void GetTest()
    {
        #region Arrange

        //Removi a atribuição para esse método ficar igual ao aspnetcore
        SeedRepository(new NotaCompraItemDomain(), _quantidadeRegistrosDomain);

        //Act
        var getResult = await _notaCompraItemEndPoint.Get(MockRequest.Object,
            ConfigurationsTest,
            _serviceNotaCompraItem, 3
        );

        // Assert
        var okResult = new OkObjectResult(getResult);
        // The endpoint result is wrapped in an OkObjectResult and its property named "Value" is
        // pulled out and cast; First throws if that property is absent, and the cast throws if the
        // payload type differs.
        var result = (NotificationHandleSingle<NotaCompraItemDto>) okResult.Value
            .GetObjectPropertyValues()
            .First(x => x.Key == "Value").Value;

        // On failure the assertion message lists every notification, one per line, so the cause of
        // the error shows in the test output.
        Assert.False(result.ContainError, string.Join(Environment.NewLine, result.Notifications));
        // A successful read is reported with status 302 (Found), not 200.
        Assert.Equal((int) HttpStatusCode.Found, result.StatusCode);

        // Comparing CodigoId confirms that the requested record came back and not merely any
        // record.
        Assert.True(result.Results.CodigoId == 3);

        #endregion Assert
    }

    /// <summary>
    /// Requests page 1 of the seeded items.
    /// </summary>
    [Fact]
    private protected override async void GetAllTest()
    {
        #region Arrange

        //Removi a atribuição para esse método ficar igual ao aspnetcore
        SeedRepository(new NotaCompraItemDomain(), _quantidadeRegistrosDomain);

        //Act
        var getAllResult = await _notaCompraItemEndPoint.GetAll(MockRequest.Object,
            ConfigurationsTest,
            _serviceNotaCompraItem, page: 1
        );

        // Assert
        var okResult = new OkObjectResult(getAllResult);
        var pageResult = (NotificationHandleSingle<PageResultsDomain<NotaCompraItemDto>>) okResult.Value
            .GetObjectPropertyValues()
            .First(x => x.Key == "Value").Value;

        Assert.False(pageResult.ContainError, string.Join(Environment.NewLine, pageResult.Notifications));
        Assert.Equal((int) HttpStatusCode.Found, pageResult.StatusCode);

        // QuantidadeRegistros is the total record count reported by the page, not the number of
        // items on this page, so the check holds whatever the page size is.
        var retornoQuantidadeRegistros = pageResult.Results.QuantidadeRegistros;
        var databaseQuantidadeRegistros = await RepositoryTest.GetCount();

        Assert.True(retornoQuantidadeRegistros == databaseQuantidadeRegistros,
            "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");

        #endregion Assert
    }

    [Fact]
    private protected override async void AddTest()
    {
        #region Arrange

        //Removi a atribuição para esse método ficar igual ao aspnetcore
        SeedRepository(new NotaCompraItemDomain(), _quantidadeRegistrosDomain);
        // Parent purchase notes are seeded so the new item can point at an existing note when the
        // service validates it.
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        // DefinirValorPropriedadesRequeridas fills the DTO's required fields so that validation in
        // Add passes.
        var notaCompraItemDtoAdd = DefinirValorPropriedadesRequeridas(new NotaCompraItemDto());

        //Act
        var addResult = await _notaCompraItemEndPoint.Add(MockRequest.Object,
            ConfigurationsTest,
            _serviceNotaCompraItem, notaCompraItemDtoAdd
        );

        // Assert
        var okResult = new OkObjectResult(addResult);
        var result = (NotificationHandleSingle<NotaCompraItemDto>) okResult.Value
            .GetObjectPropertyValues()
            .First(x => x.Key == "Value").Value;

        Assert.False(result.ContainError, string.Join(Environment.NewLine, result.Notifications));
        Assert.Equal((int) HttpStatusCode.Created, result.StatusCode);
        // Ten items were seeded, so the added item gets the next id: 10 + 1 = 11.
        Assert.Equal(11, result.Results.CodigoId);

        //verifica se realmente foi salvo na base de dados.
        Assert.Equal(11, await RepositoryTest.GetCount());

        #endregion Assert
    }

    /// <summary>
    /// Alters item 5 and checks that the new discount value is returned and also stored.
    /// </summary>
    [Fact]
    private protected override async void AlterTest()
    {
        #region Arrange

        //Removi a atribuição para esse método ficar igual ao aspnetcore
        SeedRepository(new NotaCompraItemDomain(), _quantidadeRegistrosDomain);
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        var notaCompraItemDtoAlterar = DefinirValorPropriedadesRequeridas(new NotaCompraItemDto());
        // 120.5 serves as a marker value; the read-back below only passes if Alter persisted this
        // exact number.
        notaCompraItemDtoAlterar.ValorDescontoItem = 120.5m;

        //Act
        var alterarResult = await _notaCompraItemEndPoint.Alter(MockRequest.Object,
            ConfigurationsTest,
            _serviceNotaCompraItem, 5, notaCompraItemDtoAlterar
        );

        // Assert
        var okResult = new OkObjectResult(alterarResult);
        var resultAlterarDto = (NotificationHandleSingle<NotaCompraItemDto>) okResult.Value
            .GetObjectPropertyValues()
            .First(x => x.Key == "Value").Value;

        Assert.False(resultAlterarDto.ContainError, string.Join(Environment.NewLine, resultAlterarDto.Notifications));
        // A successful alteration answers with 202 (Accepted).
        Assert.Equal((int) HttpStatusCode.Accepted, resultAlterarDto.StatusCode);
        Assert.Equal(120.5m, resultAlterarDto.Results.ValorDescontoItem);

        //verifica se realmente foi salvo na base de dados.
        decimal ValorDescontoItemDtoAlterar = resultAlterarDto.Results.ValorDescontoItem;
        // The record is read again from the repository; if it is missing, the ?. gives null and
        // the equality check fails instead of throwing.
        var NotaCompraItemDomainAlterar = await RepositoryTest.Get(5);
        Assert.Equal(ValorDescontoItemDtoAlterar, NotaCompraItemDomainAlterar?.ValorDescontoItem);

        #endregion Assert
    }

    /// <summary>
    /// The attribute's Skip reason keeps this test from running.
    /// </summary>
    [Fact(Skip = "O ValorDescontoItem está como obrigatório, para não dar erro para quem utilizar o EndPoint o Método Mapper remove o CodigoEntrada do Patch")]
    private protected override async void PatchTest()
    {
        #region Arrange

        //Removi a atribuição para esse método ficar igual ao aspnetcore
        SeedRepository(new NotaCompraItemDomain(), _quantidadeRegistrosDomain, "CodigoEntrada");
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        // A patch names one property and carries its new value as a string, here "5.615", which is
        // expected back as the decimal 5.615.
        var partialDtoPatch = new PartialDto[]
        {
            new("ValorDescontoItem", "5.615")
        };

        //Act
        var patchResult = await _notaCompraItemEndPoint.Patch(MockRequest.Object,
            ConfigurationsTest,
            _serviceNotaCompraItem, 7, partialDtoPatch
        );

        // Assert
        var okResult = new OkObjectResult(patchResult);
        var resultParcialDto = (NotificationHandleSingle<NotaCompraItemDto>) okResult.Value
            .GetObjectPropertyValues()
            .First(x => x.Key == "Value").Value;

        Assert.False(resultParcialDto.ContainError, string.Join(Environment.NewLine, resultParcialDto.Notifications));
        Assert.Equal((int) HttpStatusCode.Accepted, resultParcialDto.StatusCode);
        Assert.Equal(5.615M, resultParcialDto.Results.ValorDescontoItem);

        //verifica se realmente foi salvo na base de dados.
        decimal ValorDescontoItemDtoAlterar = resultParcialDto.Results.ValorDescontoItem;
        // Reads item 7 back to confirm that the partial update reached storage and was not only
        // echoed in the response.
        var NotaCompraItemDomainAlterar = await RepositoryTest.Get(7);
        Assert.Equal(ValorDescontoItemDtoAlterar, NotaCompraItemDomainAlterar?.ValorDescontoItem);

        #endregion Assert
    }

    #endregion test methods
}
