/*
 * Unit tests for the order-service endpoints. Each test seeds the test repository through the base
 * class, then calls one endpoint method of PedidosServicos with the mocked request, the test
 * configuration and a ServicePedidoServico. The endpoint's return value is wrapped in
 * OkObjectResult, and its "Value" property is read by reflection and cast to
 * NotificationHandleSingle. The tests then assert the error flag, the status code and the returned
 * data. Write tests also read the changed record back from RepositoryTest to confirm it was
 * persisted.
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
    /// <summary>
    /// The base class is closed over the order-service domain and DTO types and supplies the
    /// seeding helpers, the mocked request, the mapper, the configuration and RepositoryTest used
    /// below.
    /// </summary>
    public sealed class PedidosServicosTest : BaseEndPointUnitTest<PedidoServicoDomain, PedidoServicoDto>
    {
        private readonly PedidosServicos _PedidoServicosEndPoint;
        private readonly ServicePedidoServico _servicePedidoServico;
        /// <summary>
        /// The number of records seeded per entity in every test; the Add test's expected id and
        /// count of 11 follow from this being 10.
        /// </summary>
        const int _quantidadeRegistrosDomain = 10;

        public PedidosServicosTest()
        {
            _PedidoServicosEndPoint = new PedidosServicos();
            // Besides the base unit of work, the service receives a UnitOfWork for PedidoDomain
            // built on Context, so it can also work with order records.
            _servicePedidoServico = new ServicePedidoServico(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<PedidoDomain>(Context));
        }

        [Fact]
        private protected override async void GetTest()
        {
            SeedRepository(new PedidoServicoDomain(), _quantidadeRegistrosDomain, null);

            // Requesting code 3 relies on the ten seeded records including CodigoId 3.
            var resultEndPoint = await _PedidoServicosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _servicePedidoServico, 3);
            var result = new OkObjectResult(resultEndPoint);
            // The cast must match the endpoint's actual payload type; a mismatch throws here
            // instead of failing an assertion.
            var resultado = (NotificationHandleSingle<PedidoServicoDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            // A successful read is reported as 302 Found in the notification, not 200.
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);
            Assert.True(resultado.Results.CodigoId == 3);
        }

        [Fact]
        private protected override async void GetAllTest()
        {
            SeedRepository(new PedidoServicoDomain(), _quantidadeRegistrosDomain);

            var resultEndPoint = await _PedidoServicosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _servicePedidoServico, 1);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PageResultsDomain<PedidoServicoDto>>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);

            int quantidadeRegistroNaPaginaSolicitada = resultado.Results.QuantidadeRegistros;
            // The page's record count is compared with the total row count, so with ten seeded
            // records, page 1 must report all of them.
            Assert.True(quantidadeRegistroNaPaginaSolicitada == await RepositoryTest.GetCount(), "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        [Fact]
        private protected override async void AddTest()
        {
            SeedRepository(new PedidoServicoDomain(), _quantidadeRegistrosDomain);
            // Orders are seeded alongside order services so the request built below has existing
            // order data to work with.
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            // DefinirValorPropriedadesRequeridas fills in the DTO's required properties so that
            // the request reaches the insert.
            PedidoServicoDto request = DefinirValorPropriedadesRequeridas(new PedidoServicoDto());

            var resultEndPoint = await _PedidoServicosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _servicePedidoServico, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoServicoDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status201Created, resultado.StatusCode);

            // With ten records seeded, the new record gets code 11 and the row count rises from 10
            // to 11.
            Assert.Equal(11, resultado.Results.CodigoId);
            Assert.Equal(11, await RepositoryTest.GetCount());
        }

        [Fact]
        private protected override async void AlterTest()
        {
            SeedRepository(new PedidoServicoDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            PedidoServicoDto request = DefinirValorPropriedadesRequeridas(new PedidoServicoDto());
            // Only AliquotaPis differs from the generated required values, and it is the one value
            // checked after the update of record 5.
            request.AliquotaPis = 13.15m;

            var resultEndPoint = await _PedidoServicosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _servicePedidoServico, 5, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoServicoDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);
            Assert.Equal(13.15m, resultado.Results.AliquotaPis);

            decimal? expected = resultado.Results.AliquotaPis;
            // If record 5 is missing, the null-conditional yields null and the equality assertion
            // fails.
            decimal? actual = (await RepositoryTest.Get(5))?.AliquotaPis;
            Assert.Equal(expected, actual);
        }

        [Fact]
        private protected override async void PatchTest()
        {
            SeedRepository(new PedidoServicoDomain(), _quantidadeRegistrosDomain, "CodigoPedido");
            SeedRepository(new PedidoDomain(), _quantidadeRegistrosDomain);

            // The patch names the property and passes its value as a string, so "11.15" must be
            // converted to the decimal 11.15m for the assertion below to pass.
            PartialDto[] request = new PartialDto[] { new PartialDto("AliquotaPis", "11.15") };

            var resultEndPoint = await _PedidoServicosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _servicePedidoServico, 7, request);
            var result = new OkObjectResult(resultEndPoint);
            var resultado = (NotificationHandleSingle<PedidoServicoDto>)(result.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First()).Value;

            Assert.False(resultado.ContainError, string.Join(Environment.NewLine, resultado.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);
            Assert.Equal(11.15m, resultado.Results.AliquotaPis);

            decimal? expected = resultado.Results.AliquotaPis;
            // Record 7 is read back to confirm the patched rate was saved, not just echoed in the
            // response.
            decimal? actual = (await RepositoryTest.Get(7))?.AliquotaPis;
            Assert.Equal(expected, actual);
        }
    }
}
