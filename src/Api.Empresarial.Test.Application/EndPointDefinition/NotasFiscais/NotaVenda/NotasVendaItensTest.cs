/*
 * Unit tests for the sale-invoice item endpoint. Each override follows the same path. It seeds the
 * repository through the base class, calls one endpoint method with the shared mock request,
 * configurations and service, and unwraps the reply into a NotificationHandleSingle whose error
 * flag, status code and results are asserted. Tests that write data (Add, Alter, Patch) also seed
 * NotaVendaDomain records. They then read the stored record or count back from RepositoryTest to
 * confirm that the change was persisted, not just echoed.
 */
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
using System.Linq;
using Xunit;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaVenda
{
    public sealed class NotasVendaItensTest : BaseEndPointUnitTest<NotaVendaItemDomain, NotaVendaItemDto>
    {
        private readonly NotasVendaItens _NotaVendaItemEndPoint;
        private readonly ServiceNotaVendaItem _serviceNotaVendaItem;
        /// <summary>
        /// Seed size that the expected ids come from: Get asks for 10 / 3 = 3 by integer division,
        /// and Add expects the new item to receive id 10 + 1 = 11.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public NotasVendaItensTest() : base()
        {
            _NotaVendaItemEndPoint = new NotasVendaItens();
            // The service gets the item unit of work plus a second UnitOfWork over the same
            // Context for NotaVendaDomain, so the notas seeded by the write tests are visible to
            // it.
            _serviceNotaVendaItem = new ServiceNotaVendaItem(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<NotaVendaDomain>(Context));
        }

        private protected override async void GetTest()
        {
            //Arrange
            SeedRepository(new NotaVendaItemDomain(), _quantidadeRegistrosDomain);

            //Act
            var resultDto = await _NotaVendaItemEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaItem
                , id: _quantidadeRegistrosDomain / 3);

            //Assert
            var objectResult = new OkObjectResult(resultDto);
            // The endpoint result is wrapped in OkObjectResult, and its "Value" property is pulled
            // out by reflection and cast. First throws if no property with that key exists, so a
            // changed result shape fails here rather than at the asserts.
            var handleNotification = (NotificationHandleSingle<NotaVendaItemDto>)objectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            // On failure the accumulated notifications are joined one per line as the assertion
            // message.
            Assert.False(handleNotification.ContainError, string.Join(System.Environment.NewLine, handleNotification.Notifications));
            // A successful read is reported with 302 Found by this endpoint, not 200.
            Assert.Equal(StatusCodes.Status302Found, handleNotification.StatusCode);
            Assert.True(handleNotification.Results.CodigoId == (_quantidadeRegistrosDomain / 3));
        }

        private protected override async void GetAllTest()
        {
            //Arrange
            SeedRepository(new NotaVendaItemDomain(), _quantidadeRegistrosDomain);

            //Act
            var resultDto = await _NotaVendaItemEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaItem);

            //Assert
            var objectResult = new OkObjectResult(resultDto);
            // GetAll wraps the DTOs in a PageResultsDomain, so the cast differs from the
            // single-record tests.
            var handleNotification = (NotificationHandleSingle<PageResultsDomain<NotaVendaItemDto>>)objectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(handleNotification.ContainError, string.Join(System.Environment.NewLine, handleNotification.Notifications));
            Assert.Equal(StatusCodes.Status302Found, handleNotification.StatusCode);

            var quantidadeRetornadaHandle = handleNotification.Results.QuantidadeRegistros;
            var quantidadeRetornadaDomain = await RepositoryTest.GetCount();

            // QuantidadeRegistros must equal the full repository count, so with 10 seeded rows the
            // handle must report 10.
            Assert.True(quantidadeRetornadaHandle == quantidadeRetornadaDomain, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        private protected override async void AddTest()
        {
            //Arrange
            SeedRepository(new NotaVendaItemDomain(), _quantidadeRegistrosDomain);
            // Nota records are seeded alongside the items before adding, so the service's nota
            // unit of work has data to work with.
            SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            // DefinirValorPropriedadesRequeridas fills the DTO's required properties so the add is
            // not rejected by validation.
            var item = DefinirValorPropriedadesRequeridas(new NotaVendaItemDto());

            //Act
            var resultDto = await _NotaVendaItemEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaItem, item);

            //Assert
            var objectResult = new OkObjectResult(resultDto);
            var handleNotification = (NotificationHandleSingle<NotaVendaItemDto>)objectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(handleNotification.ContainError, string.Join(System.Environment.NewLine, handleNotification.Notifications));
            Assert.Equal(StatusCodes.Status201Created, handleNotification.StatusCode);
            Assert.Equal(_quantidadeRegistrosDomain + 1, handleNotification.Results.CodigoId);

            Assert.Equal(_quantidadeRegistrosDomain + 1, await RepositoryTest.GetCount());
        }

        private protected override async void AlterTest()
        {
            //Arrange
            #region Add
            SeedRepository(new NotaVendaItemDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            var dtoDefault = DefinirValorPropriedadesRequeridas(new NotaVendaItemDto());
            #endregion

            // Only ValorUnitario is changed from the defaulted DTO, so the asserts can detect
            // whether the update at id 3 took effect.
            dtoDefault.ValorUnitario = 120.5M;

            //Act
            var resultDto = await _NotaVendaItemEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaItem, 3, dtoDefault);

            //Assert
            var objectResult = new OkObjectResult(resultDto);
            var handleNotification = (NotificationHandleSingle<NotaVendaItemDto>)objectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(handleNotification.ContainError, string.Join(System.Environment.NewLine, handleNotification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, handleNotification.StatusCode);
            Assert.Equal(120.5M, handleNotification.Results.ValorUnitario);

            decimal? value = handleNotification.Results.ValorUnitario;
            var domain = await RepositoryTest.Get(3);
            // Record 3 is re-read from the repository. If it is missing, ?. yields null, which
            // does not equal 120.5 and fails the test.
            Assert.Equal(value, domain?.ValorUnitario);
        }

        private protected override async void PatchTest()
        {
            //Arrange
            #region Add
            SeedRepository(new NotaVendaItemDomain(), _quantidadeRegistrosDomain, "CodigoLancamento");
            SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            // A patch is a list of property-name and string-value pairs. The string "5.615" has to
            // become the decimal 5.615M that is asserted below.
            var partialDto = new PartialDto[] { new("ValorUnitario", "5.615") };
            #endregion

            //Act
            var resultDto = await _NotaVendaItemEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaVendaItem, 7, partialDto);

            //Assert
            var objectResult = new OkObjectResult(resultDto);
            var handleNotification = (NotificationHandleSingle<NotaVendaItemDto>)objectResult.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

            Assert.False(handleNotification.ContainError, string.Join(System.Environment.NewLine, handleNotification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, handleNotification.StatusCode);
            Assert.Equal(5.615M, handleNotification.Results.ValorUnitario);

            decimal? value = handleNotification.Results.ValorUnitario;
            var domain = await RepositoryTest.Get(7);
            // Record 7 is re-read so the patched value is confirmed in storage as well as in the
            // response.
            Assert.Equal(value, domain?.ValorUnitario);
        }
    }
}
