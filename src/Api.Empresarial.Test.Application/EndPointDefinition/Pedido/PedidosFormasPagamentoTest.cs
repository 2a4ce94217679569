/*
 * Tests the payment-form endpoint of orders by seeding the test repository with ten records,
 * calling one endpoint method with a mocked request, test configuration and a real service, then
 * unwrapping the notification payload from the result. Each test checks that no error was
 * reported, the status code the endpoint chose, and the returned or stored values. Add, Alter and
 * Patch also seed ten order records before acting. Alter and Patch reload the changed row from the
 * repository afterwards, so they check persistence as well as the response.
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
    /// <summary>
    /// The generic arguments tie the inherited repository, seeding helpers and request mock to the
    /// payment-form domain and DTO types used below.
    /// </summary>
    public sealed class PedidosFormasPagamentoTest : BaseEndPointUnitTest<PedidoFormaPagamentoDomain, PedidoFormaPagamentoDto>
    {
        private readonly PedidosFormasPagamento _pedidoFormaPagamentosEndPoint;
        private readonly ServicePedidoFormaPagamento _servicePedidoFormaPagamento;
        /// <summary>
        /// Add expects eleven rows after inserting one, so changing this count means changing those
        /// assertions too.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public PedidosFormasPagamentoTest()
        {
            _pedidoFormaPagamentosEndPoint = new PedidosFormasPagamento();
            // The service gets a second unit of work typed for orders over the same test context,
            // next to the inherited one.
            _servicePedidoFormaPagamento = new ServicePedidoFormaPagamento(
                    ConfigurationsTest, MapperTest, UnitOfWorkTest,
                    new Api.Empresarial.Infrastructure.Repository.UnitOfWork<PedidoDomain>(Context)
                );
        }

        private protected override async void GetTest()
        {
            //Arrange
            SeedRepository(new PedidoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
            //Act
            var result = new OkObjectResult(await _pedidoFormaPagamentosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _servicePedidoFormaPagamento, 3));
            // The endpoint result is wrapped in OkObjectResult, and its "Value" property is read
            // by reflection and cast to the notification type; First throws if no property has
            // that key.
            var response = ((NotificationHandleSingle<PedidoFormaPagamentoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            // A successful read is reported as 302 Found rather than 200, and the tests depend on
            // that.
            Assert.Equal(StatusCodes.Status302Found, response.StatusCode);
            // Code 3 lies inside the ten seeded rows, so the lookup must find an existing record.
            Assert.True(response.Results.CodigoPagamento == 3);
        }

        private protected override async void GetAllTest()
        {
            //Arrange
            SeedRepository(new PedidoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
            //Act
            var result = new OkObjectResult(await _pedidoFormaPagamentosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _servicePedidoFormaPagamento));
            // GetAll returns a page wrapper, so the cast differs from the single-record tests.
            var response = ((NotificationHandleSingle<PageResultsDomain<PedidoFormaPagamentoDto>>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status302Found, response.StatusCode);
            var quantidadeRegistros = response.Results.QuantidadeRegistros;
            var quantidadeRegistrosRepository = await RepositoryTest.GetCount();
            // The reported total must match the repository count, not just the size of the
            // returned page.
            Assert.True(quantidadeRegistros == quantidadeRegistrosRepository, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        private protected override async void AddTest()
        {
            //Arrange
            SeedRepository(new PedidoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);
            // The base helper fills the DTO so that it passes required-field validation.
            var request = DefinirValorPropriedadesRequeridas(new PedidoFormaPagamentoDto());

            //Act
            var result = new OkObjectResult(await _pedidoFormaPagamentosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _servicePedidoFormaPagamento, request));
            var response = ((NotificationHandleSingle<PedidoFormaPagamentoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status201Created, response.StatusCode);
            // Ten seeded rows plus one insert give 11, both as the new code and as the row count.
            Assert.Equal(11, response.Results.CodigoPagamento);
            Assert.Equal(11, await RepositoryTest.GetCount());
        }

        private protected override async void AlterTest()
        {
            //Arrange
            SeedRepository(new PedidoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            var request = DefinirValorPropriedadesRequeridas(new PedidoFormaPagamentoDto());
            // A distinctive amount makes it clear that the stored value changed and was not just
            // left from seeding.
            request.ValorValor = 13.15m;

            //Act
            var result = new OkObjectResult(await _pedidoFormaPagamentosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _servicePedidoFormaPagamento, 5, request));
            var response = ((NotificationHandleSingle<PedidoFormaPagamentoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, response.StatusCode);
            Assert.Equal(13.15m, response.Results.ValorValor);

            var valorEsperado = response.Results.ValorValor;
            // Reading row 5 back proves the update was saved, not only echoed in the response.
            var retornoBanco = await RepositoryTest.Get(5);
            Assert.Equal(valorEsperado, retornoBanco?.ValorValor);
        }

        private protected override async void PatchTest()
        {
            //Arrange
            SeedRepository(new PedidoFormaPagamentoDomain(), _quantidadeRegistrosDomain, "CodigoPedido");
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);
            // Patch receives the property name with its value as text, and the endpoint must
            // convert "113.15" to the decimal 113.15.
            var request = new[] { new PartialDto("ValorValor", "113.15") };

            //Act
            var result = new OkObjectResult(await _pedidoFormaPagamentosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _servicePedidoFormaPagamento, 7, request));
            var response = ((NotificationHandleSingle<PedidoFormaPagamentoDto>)result.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value);

            //Assert
            Assert.False(response.ContainError, string.Join(Environment.NewLine, response.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, response.StatusCode);
            Assert.Equal(113.15m, response.Results.ValorValor);

            var valorEsperado = response.Results.ValorValor;
            // Row 7 is reloaded to confirm the partial update reached storage.
            var retornoBanco = await RepositoryTest.Get(7);
            Assert.Equal(valorEsperado, retornoBanco?.ValorValor);
        }
    }
}
