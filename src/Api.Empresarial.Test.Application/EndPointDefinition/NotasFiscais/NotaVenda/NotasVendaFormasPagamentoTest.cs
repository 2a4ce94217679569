/*
 * Tests the NotasVendaFormasPagamento endpoint through a ServiceNotaVendaPagamento that receives
 * two units of work. One is the fixture's unit of work for payments. The other is a
 * NotaVendaDomain unit of work over the same Context. Each override seeds ten payments before
 * calling the endpoint. Add, Alter and Patch also seed ten sales notes. Each test unwraps the
 * payload from the result's Value property and checks status, values and a read-back from
 * RepositoryTest.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Service.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaVenda;

using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

using System;
using System.Linq;

using Xunit;

using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaVenda;

public sealed class NotasVendaFormasPagamentoTest : BaseEndPointUnitTest<NotaVendaPagamentoDomain, NotaVendaPagamentoDto>
{
    private readonly NotasVendaFormasPagamento _NotaVendaPagamentoEndPoint;
    private readonly ServiceNotaVendaPagamento _serviceNotaVendaPagamento;
    /// <summary>
    /// Ten rows keep Get(3), Alter(5) and Patch(7) inside the seeded keys, and make Add expect the
    /// new key 11.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    public NotasVendaFormasPagamentoTest()
    {
        _NotaVendaPagamentoEndPoint = new NotasVendaFormasPagamento();

        // Both units of work share this.Context, so rows seeded by SeedRepository for either
        // domain are visible to the service.
        _serviceNotaVendaPagamento = new ServiceNotaVendaPagamento(this.ConfigurationsTest, this.MapperTest, this.UnitOfWorkTest, new Infrastructure.Repository.UnitOfWork<NotaVendaDomain>(this.Context));
    }

    #region Testes

    private protected override async void GetTest()
    {
        // Definir quantidade de registros salvos no banco de dados relacionado a classe de domínio que esta sendo testada
        base.SeedRepository(new NotaVendaPagamentoDomain(), _quantidadeRegistrosDomain);

        IResult result = await _NotaVendaPagamentoEndPoint.Get(this.MockRequest.Object,
                                                           this.ConfigurationsTest,
                                                           _serviceNotaVendaPagamento,
                                                           id: 3);

        var okResult = new OkObjectResult(result);
        // First throws if the result has no Value property. Otherwise the payload is cast to the
        // DTO's notification type.
        NotificationHandleSingle<NotaVendaPagamentoDto> notificationHandleSingle = (NotificationHandleSingle<NotaVendaPagamentoDto>)okResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);
        // Key 3 is one of the ten seeded payments.
        Assert.True(notificationHandleSingle.Results.CodigoPagamento == 3);
    }

    private protected override async void GetAllTest()
    {
        // Definir quantidade de registros salvos no banco de dados relacionado a classe de domínio que esta sendo testada
        base.SeedRepository(new NotaVendaPagamentoDomain(), _quantidadeRegistrosDomain);

        IResult result = await _NotaVendaPagamentoEndPoint.GetAll(this.MockRequest.Object,
                                                              this.ConfigurationsTest,
                                                              _serviceNotaVendaPagamento,
                                                              1);

        OkObjectResult okResult = new OkObjectResult(result);
        // GetAll wraps the DTOs in PageResultsDomain, so the cast uses that nested type.
        NotificationHandleSingle<PageResultsDomain<NotaVendaPagamentoDto>> notificationHandleSingle = (NotificationHandleSingle<PageResultsDomain<NotaVendaPagamentoDto>>)okResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        int quantidadeRegistros = notificationHandleSingle.Results.QuantidadeRegistros;

        // Verifica se a quantidade de registros retornadas é igual ao que está no banco
        int quantidadeCount = await this.RepositoryTest.GetCount();

        Assert.True(quantidadeRegistros == quantidadeCount, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    private protected override async void AddTest()
    {
        // Definir quantidade de registros salvos no banco de dados relacionado a classe de domínio que esta sendo testada
        base.SeedRepository(new NotaVendaPagamentoDomain(), _quantidadeRegistrosDomain);
        // Notes are seeded as well, so the NotaVendaDomain unit of work holds ten rows when the
        // payment is added.
        base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

        // Only required properties are filled with generated values; the test does not set the
        // key.
        var objectDto = DefinirValorPropriedadesRequeridas<NotaVendaPagamentoDto>(new NotaVendaPagamentoDto());

        IResult result = await _NotaVendaPagamentoEndPoint.Add(this.MockRequest.Object,
                                                               this.ConfigurationsTest,
                                                               this._serviceNotaVendaPagamento,
                                                               objectDto);

        var okResult = new OkObjectResult(result);
        NotificationHandleSingle<NotaVendaPagamentoDto> notificationHandleSingle = (NotificationHandleSingle<NotaVendaPagamentoDto>)okResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status201Created, notificationHandleSingle.StatusCode);
        // Ten seeded payments plus this one give key 11 and a table count of 11.
        Assert.Equal(11, notificationHandleSingle.Results.CodigoPagamento);

        // Verifica se a quantidade de registros retornadas é igual ao que está no banco
        int quantidadeCount = await this.RepositoryTest.GetCount();

        Assert.Equal(11, quantidadeCount);
    }

    private protected override async void AlterTest()
    {
        // Definir quantidade de registros salvos no banco de dados relacionado a classe de domínio que esta sendo testada
        base.SeedRepository(new NotaVendaPagamentoDomain(), _quantidadeRegistrosDomain);
        base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

        var objectDto = DefinirValorPropriedadesRequeridas<NotaVendaPagamentoDto>(new NotaVendaPagamentoDto());
        // ValorTroco is the single value the test checks after the alter, so it is set to a
        // distinct 120.5.
        objectDto.ValorTroco = 120.5m;

        IResult result = await _NotaVendaPagamentoEndPoint.Alter(this.MockRequest.Object,
                                                                 this.ConfigurationsTest,
                                                                 this._serviceNotaVendaPagamento,
                                                                 5,
                                                                 objectDto);

        var okResult = new OkObjectResult(result);
        NotificationHandleSingle<NotaVendaPagamentoDto> notificationHandleSingle = (NotificationHandleSingle<NotaVendaPagamentoDto>)okResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);
        Assert.Equal(120.5m, notificationHandleSingle.Results.ValorTroco);

        var valorTroco = notificationHandleSingle.Results.ValorTroco;

        // Verifica se o valor foi alterado
        var objectDomain = await RepositoryTest.Get(5);

        Assert.Equal(valorTroco, objectDomain?.ValorTroco);
    }

    private protected override async void PatchTest()
    {
        // Definir quantidade de registros salvos no banco de dados relacionado a classe de domínio que esta sendo testada
        SeedRepository(new NotaVendaPagamentoDomain(), _quantidadeRegistrosDomain, nomeChaveTabelaPai: "CodigoLancamento");
        base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

        var arrayPartialDto = new PartialDto[] {
                                new("ValorTroco", "5.615")
                              };

        IResult result = await _NotaVendaPagamentoEndPoint.Patch(this.MockRequest.Object,
                                                                 this.ConfigurationsTest,
                                                                 this._serviceNotaVendaPagamento,
                                                                 7,
                                                                 arrayPartialDto);

        var okResult = new OkObjectResult(result);
        NotificationHandleSingle<NotaVendaPagamentoDto> notificationHandleSingle = (NotificationHandleSingle<NotaVendaPagamentoDto>)okResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);
        Assert.Equal(5.615m, notificationHandleSingle.Results.ValorTroco);

        var valorTroco = notificationHandleSingle.Results.ValorTroco;

        // Verifica se o valor foi alterado
        var objectDomain = await RepositoryTest.Get(7);

        // Compares the patched value with what the repository now holds for row 7.
        Assert.Equal(valorTroco, objectDomain?.ValorTroco);
    }
    #endregion Testes
}
