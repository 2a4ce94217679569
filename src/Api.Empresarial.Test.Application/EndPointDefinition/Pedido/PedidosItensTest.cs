/*
 * Exercises the PedidosItens endpoint against a real ServicePedidoItem built from the base class's
 * configuration, mapper, unit of work and Context, overriding the base hooks for get, list, add,
 * full update and partial update. Each test seeds rows, calls one endpoint method and pulls the
 * NotificationHandleSingle out of the returned object's "Value" property. It then checks that the
 * result has no error and carries the expected status code. The write tests also read the row back
 * through RepositoryTest. The ids 3, 5 and 7 used below all fall inside the ten seeded rows.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Application.EndPointDefinition.Pedido;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Service.Pedido;
using Api.Empresarial.Domain.Pedido;
using Api.Empresarial.Domain.Services.Pedido;
using Microsoft.AspNetCore.Mvc;
using System.Linq;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Pedido
{
    public sealed class PedidosItensTest : BaseEndPointUnitTest<PedidoItemDomain, PedidoItemDto>
    {
        private readonly PedidosItens _pedidoItemsEndPoint;
        private readonly ServicePedidoItem _servicePedidoItem;
        /// <summary>
        /// Rows seeded per entity; the id and row count of 11 expected in AddTest are this value
        /// plus the one added row.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public PedidosItensTest()
        {
            _pedidoItemsEndPoint = new PedidosItens();
            // The service also gets a second unit of work, typed for PedidoDomain and built over
            // the base class's Context.
            _servicePedidoItem = new ServicePedidoItem(
                    ConfigurationsTest, MapperTest, UnitOfWorkTest,
                    new Api.Empresarial.Infrastructure.Repository.UnitOfWork<PedidoDomain>(Context)
                );
        }

        private protected override async void GetTest()
        {
            //Arrange
            SeedRepository(new PedidoItemDomain(), _quantidadeRegistrosDomain);
            //Act
            var result = new OkObjectResult(await _pedidoItemsEndPoint.Get(MockRequest.Object, ConfigurationsTest, _servicePedidoItem, 3));
            // GetObjectPropertyValues maps the endpoint result's public properties by name, and
            // the "Value" entry holds the NotificationHandleSingle; First throws if no such
            // property exists, so a changed result shape fails here before any assert.
            var response = ((NotificationHandleSingle<PedidoItemDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            // A successful read is expected as 302 Found, not 200.
            Assert.Equal(StatusCodes.Status302Found, response.StatusCode);
            Assert.True(response.Results.CodigoId == 3);
        }

        private protected override async void GetAllTest()
        {
            //Arrange
            SeedRepository(new PedidoItemDomain(), _quantidadeRegistrosDomain);
            //Act
            var result = new OkObjectResult(await _pedidoItemsEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _servicePedidoItem));
            // GetAll wraps its rows in a PageResultsDomain inside the same notification envelope.
            var response = ((NotificationHandleSingle<PageResultsDomain<PedidoItemDto>>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status302Found, response.StatusCode);
            var quantidadeRegistros = response.Results.QuantidadeRegistros;
            var quantidadeRegistrosRepository = await RepositoryTest.GetCount();
            // QuantidadeRegistros must equal the full row count from RepositoryTest; with only the
            // ten seeded rows, both sides are 10.
            Assert.True(quantidadeRegistros == quantidadeRegistrosRepository, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        private protected override async void AddTest()
        {
            //Arrange
            SeedRepository(new PedidoItemDomain(), _quantidadeRegistrosDomain);
            // Ten PedidoDomain rows are seeded alongside the items here, whereas GetTest and
            // GetAllTest seed items only.
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);
            var request = DefinirValorPropriedadesRequeridas(new PedidoItemDto());

            //Act
            var result = new OkObjectResult(await _pedidoItemsEndPoint.Add(MockRequest.Object, ConfigurationsTest, _servicePedidoItem, request));
            var response = ((NotificationHandleSingle<PedidoItemDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status201Created, response.StatusCode);
            // With ten seeded rows plus the new one, the item is expected to get id 11 and the
            // table to hold 11 rows.
            Assert.Equal(11, response.Results.CodigoId);
            Assert.Equal(11, await RepositoryTest.GetCount());
        }

        private protected override async void AlterTest()
        {
            //Arrange
            SeedRepository(new PedidoItemDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);
            
            var request = DefinirValorPropriedadesRequeridas(new PedidoItemDto());
            // A distinctive value that the asserts then look for both in the response and in
            // stored row 5.
            request.ValorBaseIpi = 13.15m;

            //Act
            var result = new OkObjectResult(await _pedidoItemsEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _servicePedidoItem, 5, request));
            var response = ((NotificationHandleSingle<PedidoItemDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, response.StatusCode);
            Assert.Equal(13.15m, response.Results.ValorBaseIpi);

            var valorEsperado = response.Results.ValorBaseIpi;
            var retornoBanco = await RepositoryTest.Get(5);
            // Reading row 5 back checks that the change was persisted and not just echoed; if the
            // row is missing, ?. gives null and the comparison fails.
            Assert.Equal(valorEsperado, retornoBanco?.ValorBaseIpi);
        }

        private protected override async void PatchTest()
        {
            //Arrange
            SeedRepository(new PedidoItemDomain(), _quantidadeRegistrosDomain, "CodigoPedido");
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);
            // The patch names the property and carries its new value as text; the asserts expect
            // it back as the decimal 113.15m.
            var request = new[] { new PartialDto("ValorBaseIpi", "113.15") };

            //Act
            var result = new OkObjectResult(await _pedidoItemsEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _servicePedidoItem, 7, request));
            var response = ((NotificationHandleSingle<PedidoItemDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, response.StatusCode);
            Assert.Equal(113.15m, response.Results.ValorBaseIpi);

            var valorEsperado = response.Results.ValorBaseIpi;
            var retornoBanco = await RepositoryTest.Get(7);
            // Row 7 is reread so that the patched value is confirmed in storage as well as in the
            // response.
            Assert.Equal(valorEsperado, retornoBanco?.ValorBaseIpi);
        }
    }
}
