/*
 * Tests the purchase-order endpoint by calling its Get, GetAll, Add, Alter and Patch handlers
 * directly, with a mocked request, the shared configuration and a ServiceOrdemCompra built from
 * the base fixture's mapper and unit of work. Each test seeds ten orders, awaits a handler and
 * reads the returned object's "Value" property as a NotificationHandleSingle. It then asserts that
 * no notification error was raised, the status code and the payload, and the write tests also
 * check the row through RepositoryTest. The order service needs no second unit of work, so only
 * orders are seeded.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Application.EndPointDefinition.OrdemCompra;
using Api.Empresarial.Domain.OrdemCompra;
using Api.Empresarial.Domain.Services.OrdemCompra;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemCompra
{
    /// <summary>
    /// Binds the base test to OrdemCompraDomain and OrdemCompraDto, so RepositoryTest reads orders
    /// and the envelopes carry order DTOs.
    /// </summary>
    public sealed class OrdensCompraTest : BaseEndPointUnitTest<OrdemCompraDomain, OrdemCompraDto>
    {
        private readonly OrdensCompra _OrdemComprasEndPoint;

        private readonly ServiceOrdemCompra _serviceOrdemCompra;

        /// <summary>
        /// Rows added per seed call. The literal 11 in the Add test is this value plus one.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public OrdensCompraTest() : base()
        {
            _OrdemComprasEndPoint = new();

            // Unlike the installment service, this one takes only configuration, mapper and the
            // base unit of work.
            _serviceOrdemCompra = new(
                ConfigurationsTest,
                MapperTest,
                UnitOfWorkTest);
        }

        /// <summary>
        /// Verificar se um registro é retornado para requisitações GET utilizando um Id de registro existente
        /// </summary>
        private protected async override void GetTest()
        {
            // Ten orders are seeded so that the id 3 requested below exists.
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _OrdemComprasEndPoint.Get(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompra,
                    3));

            // The "Value" property of the wrapped result holds the envelope. First throws if that
            // property is absent, and the cast throws on a different envelope type.
            var results = (NotificationHandleSingle<OrdemCompraDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status302Found, results.StatusCode);

            // The order's key is CodigoOrdemCompra, so the match is checked on that property
            // rather than on a CodigoId.
            Xunit.Assert.True(results.Results.CodigoOrdemCompra == 3);
        }

        /// <summary>
        /// Verificar se todos os registro são retornados para requisições GET
        /// </summary>
        private protected async override void GetAllTest()
        {
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _OrdemComprasEndPoint.GetAll(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompra,
                    1));

            // GetAll returns a page envelope, so the cast targets PageResultsDomain of
            // OrdemCompraDto.
            var results = (NotificationHandleSingle<PageResultsDomain<OrdemCompraDto>>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status302Found, results.StatusCode);

            int quantidadeRegistrosResult = results.Results.QuantidadeRegistros;

            int quantidadeRegistrosRepository = await RepositoryTest.GetCount();

            // The reported total is compared with the live repository count, not with the
            // constant, so rows present before seeding do not break the check.
            Xunit.Assert.True(quantidadeRegistrosResult == quantidadeRegistrosRepository, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        /// <summary>
        /// Verificar se uma tentativa de inserir um novo registro retorna um registro Dto com as
        /// mesmas informações da chamada e atualiza a quantidade de registros da fonte de dados
        /// exatamente com o número da chamada(sleact + 1). Se a chamada for bem sucedida o retorno
        /// será Created.
        /// </summary>
        private protected async override void AddTest()
        {
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            // The request body comes from DefinirValorPropriedadesRequeridas, and no key is
            // assigned before sending.
            var requestDto = DefinirValorPropriedadesRequeridas(new OrdemCompraDto());

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _OrdemComprasEndPoint.Add(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompra,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status201Created, results.StatusCode);

            // Ten seeded orders plus one insert gives key 11 for the new order and 11 rows in the
            // store.
            Xunit.Assert.Equal(11, results.Results.CodigoOrdemCompra);

            Xunit.Assert.Equal(11, await RepositoryTest.GetCount());
        }

        /// <summary>
        /// Verificar se uma tentativa de alterar um registro é vaĺida. Se a chamada for bem sulcedida
        /// o retorno será Accepted.
        /// </summary>
        private protected async override void AlterTest()
        {
            SeedRepository(new Api.Empresarial.Domain.OrdemCompra.OrdemCompraDomain(), _quantidadeRegistrosDomain);

            var requestDto = DefinirValorPropriedadesRequeridas(new OrdemCompraDto());

            // A distinct total is set so that both the response and the stored row can be matched
            // against it.
            requestDto.ValorTotal = 1.45m;

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _OrdemComprasEndPoint.Alter(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompra,
                    5,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status202Accepted, results.StatusCode);

            Xunit.Assert.Equal(1.45m, results.Results.ValorTotal);

            decimal? valorTotal = results.Results.ValorTotal;

            // Reading order 5 back shows the total was persisted. A missing row gives null through
            // ?. and fails the Equal.
            var ordemCompraDomain = await RepositoryTest.Get(5);

            Xunit.Assert.Equal(valorTotal, ordemCompraDomain?.ValorTotal);
        }

        /// <summary>
        /// Verificar se uma tentativa de alterar um registro parcialmente é válida. Se a chamada for
        /// bem sucedida o retorno será Accepted.
        /// </summary>
        private protected async override void PatchTest()
        {
            SeedRepository(new Api.Empresarial.Domain.OrdemCompra.OrdemCompraDomain(), _quantidadeRegistrosDomain);

            // The patch sends ValorTotal as the text "7.15", and the endpoint must turn it into
            // the decimal 7.15m checked below.
            var requestDto = new[] { new PartialDto(nameof(OrdemCompraDto.ValorTotal), "7.15") };

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _OrdemComprasEndPoint.Patch(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompra,
                    7,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status202Accepted, results.StatusCode);

            Xunit.Assert.Equal(7.15m, results.Results.ValorTotal);

            decimal? valorTotal = results.Results.ValorTotal;

            // Order 7 is the patched row; its stored total must equal the one the response
            // reported.
            var ordemCompraDomain = await RepositoryTest.Get(7);

            Xunit.Assert.Equal(valorTotal, ordemCompraDomain?.ValorTotal);
        }
    }
}
