/*
 * Runs the PedidosParcelas endpoint through a real ServicePedidoParcela, and marks each override
 * of the base test hooks as an xUnit Fact. The endpoint's return value is wrapped in an
 * OkObjectResult, and its "Value" property is read by reflection and cast to
 * NotificationHandleSingle. The tests then check that object's ContainError, StatusCode and
 * Results. The add, alter and patch tests also reread the affected rows through RepositoryTest.
 * Ten rows are seeded each time, so ids 3, 5 and 7 exist, and a newly added row is expected as
 * number 11.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Pedido;
using Api.Empresarial.Application.EndPointDefinition.Pedido;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Service.Pedido;
using Api.Empresarial.Domain.Pedido;
using Api.Empresarial.Domain.Services.Pedido;
using Api.Empresarial.Infrastructure.Repository;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Moq;
using System;
using System.Linq;
using XAct;
using Xunit;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Pedido
{
    public sealed class PedidosParcelasTest : BaseEndPointUnitTest<PedidoParcelaDomain, PedidoParcelaDto>
    {
        private readonly PedidosParcelas _pedidoParcelasEndPoint;
        private readonly ServicePedidoParcela _servicePedidoParcela;
        /// <summary>
        /// Number of rows seeded per entity in every test; AddTest's expectation of 11 is this plus
        /// one.
        /// </summary>
        const int _quantidadeRegistrosDomain = 10;

        public PedidosParcelasTest()
        {
            _pedidoParcelasEndPoint = new PedidosParcelas();
            // Besides the base unit of work, the service receives one for PedidoDomain built over
            // the base class's Context.
            _servicePedidoParcela = new ServicePedidoParcela(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<PedidoDomain>(Context));
        }

        [Fact]
        private protected override async void GetTest()
        {
            // Passes null explicitly as the third SeedRepository argument, where PatchTest passes
            // "CodigoPedido" and the other tests leave it out.
            SeedRepository(new PedidoParcelaDomain(), _quantidadeRegistrosDomain, null);

            var resultEndPoint = await _pedidoParcelasEndPoint.Get(MockRequest.Object, ConfigurationsTest, _servicePedidoParcela, 3);
            var result = new OkObjectResult(resultEndPoint);
            // Where(...).First() throws if the endpoint result has no public "Value" property;
            // otherwise that property's value is cast to the notification envelope.
            var resultado = (NotificationHandleSingle<PedidoParcelaDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            // The endpoint reports a successful read as 302 Found.
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);
            Assert.True(resultado.Results.CodigoId == 3);
        }

        [Fact]
        private protected override async void GetAllTest()
        {
            SeedRepository(new PedidoParcelaDomain(), _quantidadeRegistrosDomain);

            // GetAll is called here with an extra argument of 1 after the service.
            var resultEndPoint = await _pedidoParcelasEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _servicePedidoParcela, 1);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PageResultsDomain<PedidoParcelaDto>>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);

            int quantidadeRegistroNaPaginaSolicitada = resultado.Results.QuantidadeRegistros;
            // The page result must report the whole table's row count, which is 10 when only the
            // seeded rows exist.
            Assert.True(quantidadeRegistroNaPaginaSolicitada == await RepositoryTest.GetCount(), "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        [Fact]
        private protected override async void AddTest()
        {
            SeedRepository(new PedidoParcelaDomain(), _quantidadeRegistrosDomain);
            // PedidoDomain rows are seeded as well as installments before the write calls.
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            PedidoParcelaDto request = DefinirValorPropriedadesRequeridas(new PedidoParcelaDto());

            var resultEndPoint = await _pedidoParcelasEndPoint.Add(MockRequest.Object, ConfigurationsTest, _servicePedidoParcela, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoParcelaDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status201Created, resultado.StatusCode);

            // Ten seeded rows plus the added one gives an expected id of 11 and a table count of
            // 11.
            Assert.Equal(11, resultado.Results.CodigoId);
            Assert.Equal(11, await RepositoryTest.GetCount());
        }

        [Fact]
        private protected override async void AlterTest()
        {
            SeedRepository(new PedidoParcelaDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            PedidoParcelaDto request = DefinirValorPropriedadesRequeridas(new PedidoParcelaDto());
            // This value is set so that both the response and the stored row 5 can be checked for
            // it.
            request.ValorParcela = 13.15m;

            var resultEndPoint = await _pedidoParcelasEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _servicePedidoParcela, 5, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoParcelaDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);
            Assert.Equal(13.15m, resultado.Results.ValorParcela);

            decimal? expected = resultado.Results.ValorParcela;
            // If row 5 is missing, ?. turns the lookup into null, and the Equal against 13.15m
            // then fails.
            decimal? actual = (await RepositoryTest.Get(5))?.ValorParcela;
            Assert.Equal(expected, actual);
        }

        [Fact]
        private protected override async void PatchTest()
        {
            // Seeds installments with "CodigoPedido" as the third SeedRepository argument, then
            // seeds ten PedidoDomain rows.
            SeedRepository(new PedidoParcelaDomain(), _quantidadeRegistrosDomain, "CodigoPedido");
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            // Each PartialDto names one property and gives its new value as a string; the service
            // has to turn "113.15" into the decimal 113.15m for the asserts to pass.
            PartialDto[] request = new PartialDto[] { new PartialDto("ValorParcela", "113.15") };

            var resultEndPoint = await _pedidoParcelasEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _servicePedidoParcela, 7, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoParcelaDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);
            Assert.Equal(113.15m, resultado.Results.ValorParcela);

            decimal? expected = resultado.Results.ValorParcela;
            decimal? actual = (await RepositoryTest.Get(7))?.ValorParcela;
            // Rereading row 7 confirms that the patched value reached storage, not only the
            // returned DTO.
            Assert.Equal(expected, actual);
        }
    }
}
