/*
 * Tests the purchase-order installment endpoint by calling its Get, GetAll, Add, Alter and Patch
 * handlers directly, with a mocked request, the shared test configuration and a real
 * ServiceOrdemCompraParcela. Each test overrides a base-class hook, seeds ten records through
 * SeedRepository, awaits the handler, and reads the returned object's "Value" property as a
 * NotificationHandleSingle. The assertions then check that no notification error was raised, the
 * status code and the payload. The write tests also re-read RepositoryTest to confirm that the
 * change reached storage.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.OrdemCompra;
using Api.Empresarial.Application.EndPointDefinition.OrdemCompra;
using Api.Empresarial.Domain.OrdemCompra;
using Api.Empresarial.Domain.Services.OrdemCompra;
using Api.Empresarial.Infrastructure.Repository;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemCompra
{
    /// <summary>
    /// Binds the base test to OrdemCompraParcelaDomain as the stored type and OrdemCompraParcelaDto
    /// as the payload type, so RepositoryTest and the casts below work with installments.
    /// </summary>
    public sealed class OrdensCompraParcelasTest : BaseEndPointUnitTest<OrdemCompraParcelaDomain, OrdemCompraParcelaDto>
    {
        private readonly OrdensCompraParcelas _ordemCompraParcelasEndPoint;

        private readonly ServiceOrdemCompraParcela _serviceOrdemCompraParcela;

        /// <summary>
        /// Number of rows each seed call adds. The Add test's expected id and count of 11 are this
        /// value plus one, so those literals must change with it.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public OrdensCompraParcelasTest() : base()
        {
            _ordemCompraParcelasEndPoint = new ();

            // The service also gets a second unit of work, over OrdemCompraDomain, built on the
            // same Context as the base fixture, so the order rows seeded in the write tests are
            // reachable through it.
            _serviceOrdemCompraParcela = new (
                ConfigurationsTest,
                MapperTest,
                UnitOfWorkTest,
                new UnitOfWork<OrdemCompraDomain>(Context));
        }

        /// <summary>
        /// Verificar se um registro é retornado para requisitações GET utilizando um Id de registro existente
        /// </summary>
        private protected async override void GetTest()
        {
            // Ten installments are seeded so that id 3, requested below, falls inside the seeded
            // range.
            SeedRepository(new OrdemCompraParcelaDomain(), _quantidadeRegistrosDomain);

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _ordemCompraParcelasEndPoint.Get(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompraParcela,
                    3));

            // Wrapping the result in OkObjectResult exposes it as an object Value. The helper
            // lists that object's properties, and the entry keyed "Value" holds the notification
            // envelope. First throws if there is no such property, and the cast throws if the
            // envelope carries another type.
            var results = (NotificationHandleSingle<OrdemCompraParcelaDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            // A successful lookup reports 302 Found inside the envelope, not 200.
            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status302Found, results.StatusCode);

            Xunit.Assert.True(results.Results.CodigoId == 3);
        }

        /// <summary>
        /// Verificar se todos os registro são retornados para requisições GET
        /// </summary>
        private protected async override void GetAllTest()
        {
            SeedRepository(new OrdemCompraParcelaDomain(), _quantidadeRegistrosDomain);

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _ordemCompraParcelasEndPoint.GetAll(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompraParcela,
                    1));

            // Unlike Get, the envelope here wraps a PageResultsDomain of DTOs, so the cast uses
            // the page type.
            var results = (NotificationHandleSingle<PageResultsDomain<OrdemCompraParcelaDto>>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status302Found, results.StatusCode);

            int quantidadeRegistrosResult = results.Results.QuantidadeRegistros;

            int quantidadeRegistrosRepository = await RepositoryTest.GetCount();

            // Comparing against the live repository count rather than the constant keeps the check
            // valid whatever the store held before seeding; with an empty store both sides are 10.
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
            SeedRepository(new OrdemCompraParcelaDomain(), _quantidadeRegistrosDomain);

            // Orders are seeded into the same Context that feeds the order unit of work given to
            // the service. Get and GetAll do not seed them.
            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            // DefinirValorPropriedadesRequeridas returns the DTO sent as the request body; no id
            // is set on it here.
            var requestDto = DefinirValorPropriedadesRequeridas(new OrdemCompraParcelaDto());

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _ordemCompraParcelasEndPoint.Add(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompraParcela,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraParcelaDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status201Created, results.StatusCode);

            // Ten seeded rows plus this insert means the new installment is expected to get id 11
            // and the store to hold 11 rows.
            Xunit.Assert.Equal(11, results.Results.CodigoId);

            Xunit.Assert.Equal(11, await RepositoryTest.GetCount());
        }

        /// <summary>
        /// Verificar se uma tentativa de alterar um registro é vaĺida. Se a chamada for bem sulcedida
        /// o retorno será Accepted.
        /// </summary>
        private protected async override void AlterTest()
        {
            SeedRepository(new Api.Empresarial.Domain.OrdemCompra.OrdemCompraParcelaDomain(), _quantidadeRegistrosDomain);

            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            var requestDto = DefinirValorPropriedadesRequeridas(new OrdemCompraParcelaDto());

            // A distinct amount is set so that both the response and the stored row can be checked
            // for it.
            requestDto.ValorParcela = 1583.15m;

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _ordemCompraParcelasEndPoint.Alter(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompraParcela,
                    5,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraParcelaDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status202Accepted, results.StatusCode);

            Xunit.Assert.Equal(1583.15m, results.Results.ValorParcela);

            decimal? valorParcela = results.Results.ValorParcela;

            // Re-reading id 5 confirms the change was persisted and not only echoed back. If the
            // row is missing, ?. yields null and the Equal fails against 1583.15.
            var ordemCompraParcelaDomain = await RepositoryTest.Get(5);

            Xunit.Assert.Equal(valorParcela, ordemCompraParcelaDomain?.ValorParcela);
        }

        /// <summary>
        /// Verificar se uma tentativa de alterar um registro parcialmente é válida. Se a chamada for
        /// bem sucedida o retorno será Accepted.
        /// </summary>
        private protected async override void PatchTest()
        {
            // This seed passes the property name CodigoOrdemCompra as an extra argument, which the
            // other seeds in this file omit. nameof supplies only the name text, taken here from
            // OrdemCompraDto.
            SeedRepository(new Api.Empresarial.Domain.OrdemCompra.OrdemCompraParcelaDomain(), _quantidadeRegistrosDomain, nameof(OrdemCompraDto.CodigoOrdemCompra));

            SeedRepository(new OrdemCompraDomain(), _quantidadeRegistrosDomain);

            // The patch carries a property name and its value as text, "1583.15". The assertion
            // below expects the decimal 1583.15m, so the endpoint has to convert the text into the
            // decimal property.
            var requestDto = new[] { new PartialDto(nameof(OrdemCompraParcelaDto.ValorParcela), "1583.15") };

            var okObjectResultsTest = new Microsoft.AspNetCore.Mvc.OkObjectResult(
                await _ordemCompraParcelasEndPoint.Patch(
                    MockRequest.Object,
                    ConfigurationsTest,
                    _serviceOrdemCompraParcela,
                    7,
                    requestDto));

            var results = (NotificationHandleSingle<OrdemCompraParcelaDto>)okObjectResultsTest.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            Xunit.Assert.False(results.ContainError, string.Join(Environment.NewLine, results.Notifications));

            Xunit.Assert.Equal(Microsoft.AspNetCore.Http.StatusCodes.Status202Accepted, results.StatusCode);

            Xunit.Assert.Equal(1583.15m, results.Results.ValorParcela);

            decimal? valorParcela = results.Results.ValorParcela;

            // Id 7 is the row that was patched. Reading it back shows the converted value was
            // stored, not just returned.
            var ordemCompraParcelaDomain = await RepositoryTest.Get(7);

            Xunit.Assert.Equal(valorParcela, ordemCompraParcelaDomain?.ValorParcela);
        }
    }
}
