/*
 * Unit tests for the sale-note parcel endpoint (NotasVendaParcelas), covering get by id, list,
 * add, full update and partial update against a seeded test repository. Each test seeds ten parcel
 * records, calls the endpoint with the mocked request, configuration and a ServiceNotaVendaParcela
 * built over the shared test context. It then reads the notification handler out of the wrapped
 * result and checks its error flag, HTTP status code and payload. The write tests also confirm the
 * change through RepositoryTest, so the endpoint's answer and the stored data must agree.
 */
using System;
using System.Linq;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaVenda;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using XAct;
using Xunit;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaVenda
{
    /// <summary>
    /// The generic arguments tie the base class's seeding and RepositoryTest to
    /// NotaVendaParcelaDomain, which is why the counts and Get calls below read parcels.
    /// </summary>
    public sealed class NotasVendaParcelasTest : BaseEndPointUnitTest<NotaVendaParcelaDomain, NotaVendaParcelaDto>
    {
        private readonly NotasVendaParcelas _NotaVendaParcelaEndPoint;
        /// <summary>
        /// A single service instance is shared by every test in the class and passed into each
        /// endpoint call.
        /// </summary>
        private readonly ServiceNotaVendaParcela _serviceNotaVendaParcela;
        /// <summary>
        /// Ten seeded rows give ids 1 to 10, so the ids 3, 5 and 7 used below exist and a new row
        /// is expected to get id 11.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public NotasVendaParcelasTest()
        {
            _NotaVendaParcelaEndPoint = new();
            // The service receives a second unit of work for NotaVendaDomain over the same
            // Context, so parent notes seeded by the tests are visible to it.
            _serviceNotaVendaParcela = new(ConfigurationsTest, MapperTest, UnitOfWorkTest, (new UnitOfWork<NotaVendaDomain>(Context)));
        }

        /// <summary>
        /// Obter o registro na lista de registros.
        /// </summary>
        private protected override async void GetTest()
        {
            SeedRepository(new NotaVendaParcelaDomain(), _quantidadeRegistrosDomain);
            // The endpoint's return value is wrapped in OkObjectResult only to reach it through
            // the Value property below.
            var objectResult = new OkObjectResult(await _NotaVendaParcelaEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaParcela, 3));
            // The handler is read from the wrapped object's "Value" property and cast. The cast
            // throws if the endpoint returns any other type, and First throws if no such property
            // exists.
            var notificationHandler = (NotificationHandleSingle<NotaVendaParcelaDto>)objectResult!.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            // The notifications are joined into the failure message so a failing run shows why the
            // service reported an error.
            Assert.False(notificationHandler.ContainError, string.Join(Environment.NewLine, notificationHandler.Notifications));
            // A successful read is expected to report 302 Found, not 200.
            Assert.Equal(StatusCodes.Status302Found, notificationHandler.StatusCode);
            Assert.True(notificationHandler.Results.CodigoId == 3);
        }

        /// <summary>
        /// Obter a lista de registros.
        /// </summary>
        private protected override async void GetAllTest()
        {
            SeedRepository(new NotaVendaParcelaDomain(), _quantidadeRegistrosDomain);

            OkObjectResult objectResult = new(await _NotaVendaParcelaEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaParcela, 1));
            var notificationHandler = (NotificationHandleSingle<PageResultsDomain<NotaVendaParcelaDto>>)objectResult!.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(notificationHandler.ContainError, string.Join(Environment.NewLine, notificationHandler.Notifications));
            Assert.Equal(StatusCodes.Status302Found, notificationHandler.StatusCode);

            // QuantidadeRegistros must equal the repository's full row count, which is 10 after
            // seeding.
            int quantidadeRegistrosRetornada = notificationHandler.Results.QuantidadeRegistros;
            int quantidadeDeRegistrosNoBD = await RepositoryTest.GetCount();

            Assert.True(quantidadeRegistrosRetornada == quantidadeDeRegistrosNoBD, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        /// <summary>
        /// Adicionar um novo registro.
        /// </summary>
        private protected override async void AddTest()
        {
            SeedRepository(new NotaVendaParcelaDomain(), _quantidadeRegistrosDomain);
            // Ten parent notes are seeded as well for the write tests, in the context the
            // service's NotaVendaDomain unit of work reads from.
            SeedRepository<NotaVendaDomain>(new(), _quantidadeRegistrosDomain);

            // The base helper fills the DTO's required properties so the service's validation
            // accepts it.
            NotaVendaParcelaDto notaVendaParcelaDto = DefinirValorPropriedadesRequeridas(new NotaVendaParcelaDto());
            OkObjectResult objectResult = new(await _NotaVendaParcelaEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaParcela, notaVendaParcelaDto));
            var notificationHandler = (NotificationHandleSingle<NotaVendaParcelaDto>)objectResult!.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(notificationHandler.ContainError, string.Join(Environment.NewLine, notificationHandler.Notifications));
            Assert.Equal(StatusCodes.Status201Created, notificationHandler.StatusCode);
            // Ten seeded rows plus the new one give id 11 and a total count of 11.
            Assert.Equal(11, notificationHandler.Results.CodigoId);
            Assert.Equal(11, await RepositoryTest.GetCount());
        }

        /// <summary>
        /// Atualizar um registro.
        /// </summary>
        private protected override async void AlterTest()
        {
            SeedRepository(new NotaVendaParcelaDomain(), _quantidadeRegistrosDomain);
            SeedRepository<NotaVendaDomain>(new(), _quantidadeRegistrosDomain);

            NotaVendaParcelaDto notaVendaParcelaDto = DefinirValorPropriedadesRequeridas(new NotaVendaParcelaDto());
            // A distinctive value is set so that both the response and the stored row can be
            // checked for it.
            notaVendaParcelaDto.ValorParcela = 12.45m;

            OkObjectResult objectResult = new(await _NotaVendaParcelaEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaParcela, 5, notaVendaParcelaDto));
            var notificationHandler = (NotificationHandleSingle<NotaVendaParcelaDto>)objectResult!.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(notificationHandler.ContainError, string.Join(Environment.NewLine, notificationHandler.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notificationHandler.StatusCode);
            Assert.Equal(12.45m, notificationHandler.Results.ValorParcela);

            decimal? valorParcela = notificationHandler.Results.ValorParcela;
            // Reading row 5 back confirms that the update was saved, not just echoed in the
            // response.
            NotaVendaParcelaDomain? notaVendaParcelaDomain = await RepositoryTest.Get(5);
            Assert.Equal(valorParcela, notaVendaParcelaDomain?.ValorParcela);
        }

        /// <summary>
        /// Atualizar parcialmente um registro.
        /// </summary>
        private protected override async void PatchTest()
        {
            SeedRepository(new NotaVendaParcelaDomain(), _quantidadeRegistrosDomain, nameof(NotaVendaParcelaDomain.CodigoLancamento));
            SeedRepository<NotaVendaDomain>(new(), _quantidadeRegistrosDomain);

            // The patch carries one property name and its new value as text. The assertion below
            // expects it to arrive as the decimal 7.615.
            var patchDoc = new PartialDto[] { new(nameof(NotaVendaParcelaDomain.ValorParcela), "7.615") };

            OkObjectResult objectResult = new(await _NotaVendaParcelaEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaParcela, 7, patchDoc));
            var notificationHandler = (NotificationHandleSingle<NotaVendaParcelaDto>)objectResult!.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(notificationHandler.ContainError, string.Join(Environment.NewLine, notificationHandler.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notificationHandler.StatusCode);
            Assert.Equal(7.615m, notificationHandler.Results.ValorParcela);

            decimal? valorParcela = notificationHandler.Results.ValorParcela;
            // Row 7 is reread so the patched value is checked in storage as well as in the
            // response.
            NotaVendaParcelaDomain? notaVendaParcelaDomain = await RepositoryTest.Get(7);
            Assert.Equal(valorParcela, notaVendaParcelaDomain?.ValorParcela);
        }
    }
}
