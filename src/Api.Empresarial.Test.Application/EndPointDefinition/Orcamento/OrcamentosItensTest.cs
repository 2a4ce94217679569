/*
 * Unit tests for the OrcamentosItens endpoint, covering Get, GetAll, Add, Alter and Patch against
 * a real ServiceOrcamentoItem. Each test follows the same path. It seeds the repository through
 * base helpers, then calls one endpoint method with the mocked request and ConfigurationsTest. It
 * then unwraps the returned IResult into a NotificationHandleSingle. Finally it checks the error
 * flag, the status code and the result, and for most tests compares the result with what
 * RepositoryTest reads back. The tests are overrides of private protected hooks declared by
 * BaseEndPointUnitTest, which supplies the context, mapper, unit of work, repository and mock
 * request.
 */
using Api.Empresarial.Application.EndPointDefinition.Orcamento;
using Api.Empresarial.Domain.Orcamento;
using Api.Empresarial.Domain.Services.Orcamento;
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using System.Runtime.CompilerServices;
using Api.Empresarial.SharedLibraryClasses.Helpers;
using Xunit;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Domain;
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Orcamento
{
    /// <summary>
    /// The generic arguments bind the base helpers to item records, so RepositoryTest.Get and
    /// GetCount work on OrcamentoItemDomain and the endpoint exchanges OrcamentoItemDto.
    /// </summary>
    public sealed class OrcamentosItensTest : BaseEndPointUnitTest<OrcamentoItemDomain, OrcamentoItemDto>
    {
        #region Propriedades

        private readonly OrcamentosItens _orcamentoItemsEndPoint;
        private readonly ServiceOrcamentoItem _serviceOrcamentoItem;
        /// <summary>
        /// Every test seeds this many item records, so Add expects 10 + 1 = 11 as both the new id
        /// and the new count.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        #endregion
        public OrcamentosItensTest()
        {
            _orcamentoItemsEndPoint = new OrcamentosItens();
            // The service gets a second unit of work for OrcamentoDomain over Context, next to the
            // item unit of work from the base class.
            _serviceOrcamentoItem = new ServiceOrcamentoItem(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<OrcamentoDomain>(Context));
        }

        #region Métodos

        private protected override async void GetTest()
        {
            #region Arrange

            base.SeedRepository(new OrcamentoItemDomain(), _quantidadeRegistrosDomain);

            // Id 3 falls inside the seeded range, because Add expects the next id after 10 seeded
            // records to be 11.
            const int codigoId = 3;

            #endregion

            #region Act

            IResult? resultEndPoint = await _orcamentoItemsEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoItem, codigoId);
            OkObjectResult? okObjectResult = new OkObjectResult(resultEndPoint);
            // The IResult is wrapped so the reflection helper can list its properties and take the
            // one keyed "Value". First throws if no such key exists, and the cast fails if the
            // endpoint returns a different payload type.
            NotificationHandleSingle<OrcamentoItemDto>? notificationHandleSingle = (NotificationHandleSingle<OrcamentoItemDto>)okObjectResult.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value!;

            #endregion

            #region Assert

            Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications!));
            // A successful read is reported as 302 Found, not 200.
            Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);
            Assert.True(notificationHandleSingle.Results!.CodigoId == codigoId);

            #endregion
        }

        private protected override async void GetAllTest()
        {
            #region Arrange

            base.SeedRepository(new OrcamentoItemDomain(), _quantidadeRegistrosDomain);

            // Requests page 1 of the seeded items.
            const int pagina = 1;

            #endregion

            #region Act

            IResult? resultEndPoint = await _orcamentoItemsEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoItem, pagina);
            OkObjectResult? okObjectResult = new OkObjectResult(resultEndPoint);
            NotificationHandleSingle<PageResultsDomain<OrcamentoItemDto>>? notificationHandleSingle = (NotificationHandleSingle<PageResultsDomain<OrcamentoItemDto>>)okObjectResult.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value!;

            #endregion

            #region Assert

            Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications!));
            Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);
            int? quantidadeRegistrosRetornadosEndPoint = notificationHandleSingle.Results!.QuantidadeRegistros;
            int quantidadeRegistrosBancoDados = await RepositoryTest.GetCount();
            // QuantidadeRegistros must equal the full repository count, so with 10 seeded records
            // the page result must report 10.
            Assert.True(quantidadeRegistrosRetornadosEndPoint == quantidadeRegistrosBancoDados, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");

            #endregion
        }

        private protected override async void AddTest()
        {
            #region Arrange

            base.SeedRepository(new OrcamentoItemDomain(), _quantidadeRegistrosDomain);
            // Add, Alter and Patch also seed OrcamentoDomain records, which the service reaches
            // through its second unit of work; Get and GetAll seed only items.
            base.SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

            const int quantidadeRepository = _quantidadeRegistrosDomain + 1;
            // The base helper DefinirValorPropriedadesRequeridas returns the DTO that is sent to
            // the endpoint.
            OrcamentoItemDto? orcamentoItem = DefinirValorPropriedadesRequeridas(new OrcamentoItemDto());

            #endregion

            #region Act

            IResult? resultEndPoint = await _orcamentoItemsEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoItem, orcamentoItem);
            OkObjectResult? okObjectResult = new OkObjectResult(resultEndPoint);
            NotificationHandleSingle<OrcamentoItemDto>? notificationHandleSingle = (NotificationHandleSingle<OrcamentoItemDto>)okObjectResult.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value!;


            #endregion

            #region Assert

            Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
            // Creation is checked against the custom Created code, not the StatusCodes constants
            // used by the read tests.
            Assert.Equal((int)CustomStatusCode.Created, notificationHandleSingle.StatusCode);
            Assert.Equal(quantidadeRepository, notificationHandleSingle.Results!.CodigoId);
            Assert.Equal(quantidadeRepository, await RepositoryTest.GetCount());

            #endregion
        }

        private protected override async void AlterTest()
        {
            #region Arrange

            base.SeedRepository(new OrcamentoItemDomain(), _quantidadeRegistrosDomain);
            base.SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

            const int codigoId = 5;
            OrcamentoItemDto? orcamentoItem = DefinirValorPropriedadesRequeridas(new OrcamentoItemDto());
            // This value differs from the helper's output, so the assertions show the update
            // actually took effect.
            orcamentoItem.ValorUnitario = 121.45m;

            #endregion

            #region Act

            IResult? resultEndPoint = await _orcamentoItemsEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoItem, codigoId, orcamentoItem);
            OkObjectResult? okObjectResult = new OkObjectResult(resultEndPoint);
            NotificationHandleSingle<OrcamentoItemDto>? notificationHandleSingle = (NotificationHandleSingle<OrcamentoItemDto>)okObjectResult.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value!;

            #endregion

            #region Assert

            Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
            // Updates report the custom Accepted code.
            Assert.Equal((int)CustomStatusCode.Accepted, notificationHandleSingle.StatusCode);
            Assert.Equal(121.45m, notificationHandleSingle.Results!.ValorUnitario);

            decimal? valorValidarEndPoint = notificationHandleSingle.Results.ValorUnitario;
            OrcamentoItemDomain? orcamentoItemDomain = await RepositoryTest.Get(codigoId);
            // The record is read back through RepositoryTest to confirm the new price was stored,
            // not only echoed in the response.
            Assert.Equal(valorValidarEndPoint, orcamentoItemDomain?.ValorUnitario);

            #endregion
        }

        private protected override async void PatchTest()
        {
            #region Arrange

            // Unlike the other tests, this seeding call also passes the CodigoOrcamento property
            // name to the base helper.
            SeedRepository(new OrcamentoItemDomain(), _quantidadeRegistrosDomain, nameof(OrcamentoItemDto.CodigoOrcamento));
            base.SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

            const int codigoId = 7;

            // The new price is sent as the string "127.15" under the ValorUnitario name, and the
            // endpoint must turn it into the decimal 127.15m asserted below.
            PartialDto[]? partialsDto = new PartialDto[] { new PartialDto(nameof(OrcamentoItemDto.ValorUnitario), "127.15") };

            #endregion

            #region Act

            IResult? resultEndPoint = await _orcamentoItemsEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoItem, codigoId, partialsDto);
            OkObjectResult? okObjectResult = new OkObjectResult(resultEndPoint);
            NotificationHandleSingle<OrcamentoItemDto>? notificationHandleSingle = (NotificationHandleSingle<OrcamentoItemDto>)okObjectResult.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value!;

            #endregion

            #region Assert

            Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
            // A partial update reports the same Accepted code as a full update.
            Assert.Equal((int)CustomStatusCode.Accepted, notificationHandleSingle.StatusCode);
            Assert.Equal(127.15m, notificationHandleSingle.Results!.ValorUnitario);

            decimal? valorValidarEndPoint = notificationHandleSingle.Results.ValorUnitario;
            OrcamentoItemDomain? orcamentoItemDomain = await RepositoryTest.Get(codigoId);
            // Record 7 is read back to confirm the patched price was stored.
            Assert.Equal(valorValidarEndPoint, orcamentoItemDomain?.ValorUnitario);

            #endregion
        }

        #endregion
    }
}
