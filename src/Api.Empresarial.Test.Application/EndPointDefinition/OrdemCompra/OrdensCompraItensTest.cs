/*
 * Unit tests that drive the purchase-order item endpoint through a real ServiceOrdemCompraItem
 * built on the test base's configuration, mapper, unit of work and Context. Each test seeds ten
 * items (and, for writes, ten purchase orders), calls one endpoint method, pulls the
 * NotificationHandleSingle out of the result's Value property, and checks its error flag, HTTP
 * status and payload. Writes are then read back through RepositoryTest, so the service and that
 * repository must see the same data. The test with a nonexistent order seeds nothing and expects a
 * business-rule rejection.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Application.EndPointDefinition.OrdemCompra;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.OrdemCompra;
using Api.Empresarial.Domain.Services.OrdemCompra;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemCompra
{
    public sealed class OrdensCompraItensTest : BaseEndPointUnitTest<OrdemCompraItemDomain, OrdemCompraItemDto>
    {
        private readonly OrdensCompraItens _ordemCompraItemsEndPoint;
        private readonly ServiceOrdemCompraItem _serviceOrdemCompraItem;
        /// <summary>
        /// Rows seeded per entity; the add test uses it to predict the new key and row count (10 +
        /// 1 = 11).
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public OrdensCompraItensTest() : base()
        {
            _ordemCompraItemsEndPoint = new OrdensCompraItens();
            // The item service also gets a unit of work for purchase orders on the same Context,
            // and the write tests depend on it seeing the purchase orders they seed.
            _serviceOrdemCompraItem = new ServiceOrdemCompraItem(ConfigurationsTest, MapperTest, UnitOfWorkTest,
                new UnitOfWork<OrdemCompraDomain>(Context));
        }

        private protected override async void GetTest()
        {
            base.SeedRepository(new OrdemCompraItemDomain(), _quantidadeRegistrosDomain);

            var actionResult = await _ordemCompraItemsEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrdemCompraItem,
                3);

            // OkObjectResult only stores its argument in Value, so retorno.Value is the endpoint's
            // own result; XAct's GetObjectPropertyValues then reads that object's "Value" property
            // by reflection, which holds the notification.
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemCompraItemDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            // The joined notifications become the failure message, so a failing assertion shows
            // every error the service reported.
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);
            // Ten seeded rows take keys 1 to 10, as the add test's expected key 11 implies, so id
            // 3 must be found and carry key 3.
            Assert.True(notification.Results.CodigoId == 3);
        }

        private protected override async void GetAllTest()
        {
            base.SeedRepository(new OrdemCompraItemDomain(), _quantidadeRegistrosDomain);

            var actionResult =  await _ordemCompraItemsEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrdemCompraItem, 1);

            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<PageResultsDomain<OrdemCompraItemDto>>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);

            // QuantidadeRegistros must match the repository's unfiltered count from
            // GetCount(null), so it has to report all matching rows, not just those returned; with
            // ten seeded rows both sides are 10.
            var quantidadeRegistrosRetornados = notification.Results.QuantidadeRegistros;

            var quantidadeRegistrosConsultados = await RepositoryTest.GetCount(null);

            Assert.True(quantidadeRegistrosRetornados == quantidadeRegistrosConsultados,
                "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        private protected override async void AddTest()
        {
            base.SeedRepository(new OrdemCompraItemDomain(), _quantidadeRegistrosDomain);
            // Purchase orders are seeded too, because an item that references a missing order is
            // rejected, as AddOrdemCompraInexistenteTest checks.
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);
            
            var ordemCompraItemDto = DefinirValorPropriedadesRequeridas<OrdemCompraItemDto>(new OrdemCompraItemDto());
            
            var actionResult = await _ordemCompraItemsEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrdemCompraItem,
                ordemCompraItemDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemCompraItemDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status201Created, notification.StatusCode);
            // The new item takes the next key after the seeded ones, 10 + 1 = 11, and the table
            // then holds 11 rows.
            Assert.Equal(_quantidadeRegistrosDomain + 1, notification.Results.CodigoId);
            
            Assert.Equal(_quantidadeRegistrosDomain + 1, await RepositoryTest.GetCount(null));
        }

        private protected override async void AlterTest()
        {
            base.SeedRepository(new OrdemCompraItemDomain(), _quantidadeRegistrosDomain);
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            var ordemCompraItemDto = DefinirValorPropriedadesRequeridas<OrdemCompraItemDto>(new OrdemCompraItemDto());

            var valor = 1.45M;
            ordemCompraItemDto.ValorTotal = valor;
            
            var actionResult = await _ordemCompraItemsEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrdemCompraItem,
                5, ordemCompraItemDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemCompraItemDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
            Assert.Equal(valor, notification.Results.ValorTotal);
            
            decimal? valorAlterado = notification.Results.ValorTotal;

            // Reading record 5 back shows the change was stored, not only echoed in the response;
            // the null-conditional turns a missing record into a failed comparison rather than an
            // exception.
            var ordemCompraItem = await RepositoryTest.Get(5);
            
            Assert.Equal(valorAlterado, ordemCompraItem?.ValorTotal);
        }

        private protected override async void PatchTest()
        {
            base.SeedRepository(new OrdemCompraItemDomain(), _quantidadeRegistrosDomain, "CodigoOrdemCompra");
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            // Patch values travel as strings, so "7.15" must be converted to 7.15M, which is then
            // compared in both the response and stored record 7.
            var partialDto = new[]
            {
                new PartialDto(nameof(OrdemCompraItemDto.ValorTotal), "7.15"),
            };

            var actionResult = await _ordemCompraItemsEndPoint.Patch(MockRequest.Object, ConfigurationsTest,
                _serviceOrdemCompraItem, 7, partialDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemCompraItemDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
            Assert.Equal(7.15M, notification.Results.ValorTotal);
            
            decimal? valorAlterado = notification.Results.ValorTotal;

            var ordemCompraItem = await RepositoryTest.Get(7);
            
            Assert.Equal(valorAlterado, ordemCompraItem?.ValorTotal);
        }

        /// <summary>
        /// No seeding runs here, so purchase order 999 cannot exist; adding an item that references
        /// it must yield exactly one ValidarRegrasNegocio notification and status 400.
        /// </summary>
        [Fact(DisplayName = "Add registro de OrdemCompra inexistente")]
        private async void AddOrdemCompraInexistenteTest()
        {
            var ordemCompraItemDto = DefinirValorPropriedadesRequeridas<OrdemCompraItemDto>(new OrdemCompraItemDto());
            ordemCompraItemDto.CodigoOrdemCompra = 999;

            var actionResult = await _ordemCompraItemsEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrdemCompraItem,
                ordemCompraItemDto);

            // This test reads "Value" straight from the endpoint result without the OkObjectResult
            // wrapper; both routes reach the same notification object.
            var notification = (NotificationHandleSingle<OrdemCompraItemDto>)actionResult.GetObjectPropertyValues()["Value"];

            Assert.Equal("ValidarRegrasNegocio", notification.Notifications.Single().Key);
            Assert.Equal(StatusCodes.Status400BadRequest, notification.StatusCode);
        }
    }
}
