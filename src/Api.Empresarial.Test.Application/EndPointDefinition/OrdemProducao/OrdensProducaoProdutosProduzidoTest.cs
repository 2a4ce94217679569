/*
 * Unit tests drive the production-order produced-product endpoint through get, paged get-all, add,
 * alter and patch against a seeded test database. Each test seeds rows with the base class's
 * SeedRepository and calls the endpoint with the mocked request, the test configuration and the
 * service built in the constructor. It wraps the returned object in an OkObjectResult and reads
 * its inner "Value" property by name to reach the NotificationHandleSingle payload. The assertions
 * check that the payload has no error, that the status code is the expected one, and that the
 * returned data matches what RepositoryTest reads back.
 */
using Microsoft.AspNetCore.Mvc;
using Moq;
using System.Collections.Immutable;

using Api.Empresarial.Application.EndPointDefinition.OrdemProducao;
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.OrdemProducao;
using Api.Empresarial.Domain.OrdemProducao;
using Api.Empresarial.Domain.Services.OrdemProducao;
using Api.Empresarial.Infrastructure.Repository;
using Dto = Api.Empresarial.Application.Dto;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemProducao
{
    /// <summary>
    /// The base class is closed over the domain entity and its DTO, and it supplies SeedRepository,
    /// RepositoryTest, MockRequest, ConfigurationsTest, MapperTest, UnitOfWorkTest and Context used
    /// below.
    /// </summary>
    public sealed class OrdensProducaoProdutosProduzidoTest : BaseEndPointUnitTest<OrdemProducaoProdutoProduzidoDomain, Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>
    {
        /// <summary>
        /// Built with no arguments, because the configuration and the service are passed into each
        /// endpoint call instead.
        /// </summary>
        private readonly OrdensProducaoProdutosProduzido _OrdemProducaoProdutoProduzidosEndPoint;
        private readonly ServiceOrdemProducaoProdutoProduzido _serviceOrdemProducaoProdutoProduzido;
        /// <summary>
        /// Rows seeded per table; the ids 3, 5 and 7 used below and the expected 11 in AddTest
        /// depend on this being 10.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public OrdensProducaoProdutosProduzidoTest()
        {
            _OrdemProducaoProdutoProduzidosEndPoint = new();

            // Besides the base unit of work, the service gets a second one over
            // OrdemProducaoDomain on the same Context, so it works with the production-order table
            // that several tests also seed.
            _serviceOrdemProducaoProdutoProduzido = new(ConfigurationsTest, MapperTest, UnitOfWorkTest
                , new UnitOfWork<OrdemProducaoDomain>(Context));
        }

        /// <summary>
        /// Teste de get por PKs.
        /// Verificar se retorna valor specifico relativo ao id informado durante consulta.
        /// </summary>
        private protected override async void GetTest()
        {
            // Arrange:
            SeedRepository(new OrdemProducaoProdutoProduzidoDomain(), _quantidadeRegistrosDomain);

            // Act:
            var response = new OkObjectResult(await _OrdemProducaoProdutoProduzidosEndPoint.Get(MockRequest.Object
                , ConfigurationsTest, _serviceOrdemProducaoProdutoProduzido, 3));

            // GetObjectPropertyValues lists the result's properties, and First throws if no
            // property is named "Value", so a changed result shape fails here before any
            // assertion.
            var resultado = (NotificationHandleSingle<Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>)
                response.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            // The joined notifications become the failure message, so a failed assertion shows
            // what the service reported.
            string allMessages = String.Join(Environment.NewLine, resultado.Notifications!);

            // Assert:
            Assert.False(resultado.ContainError, allMessages);
            // A successful read is expected to report 302 Found, not 200.
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);
            
            // Id 3 lies among the ten seeded rows, so a matching CodigoId shows the lookup used
            // the requested key.
            Assert.True(resultado.Results.CodigoId == 3);
        }

        /// <summary>
        /// Teste de consulta geral por paginacao.
        /// Verificar se retorna lista de dados em forma de paginacao conforme parametros informado durante consulta.
        /// </summary>
        private protected override async void GetAllTest()
        {
            // Arrange:
            SeedRepository(new OrdemProducaoProdutoProduzidoDomain(), _quantidadeRegistrosDomain);

            // Act:
            var response = new OkObjectResult(await _OrdemProducaoProdutoProduzidosEndPoint.GetAll(MockRequest.Object
                , ConfigurationsTest, _serviceOrdemProducaoProdutoProduzido, 1));

            // For get-all, the payload wraps a PageResultsDomain of DTOs rather than a single DTO,
            // so the cast differs from the other tests.
            var resultado = (NotificationHandleSingle<PageResultsDomain<Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>>)
                response.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            string allMessages = String.Join(Environment.NewLine, resultado.Notifications!);

            // Assert:
            Assert.False(resultado.ContainError, allMessages);
            Assert.Equal(StatusCodes.Status302Found, resultado.StatusCode);

            var quantidadeRegistros = resultado.Results.QuantidadeRegistros;
            var registrosDataBase = await RepositoryTest.GetCount();

            // Only page 1 is requested, yet QuantidadeRegistros must equal the table count, so it
            // is expected to report the total rows, not the page size.
            Assert.True(quantidadeRegistros == registrosDataBase, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        /// <summary>
        /// Teste de inclusão.
        /// Verificar se após inclusão retorna objeto incluido e tal qual objeto seja incluindo no banco de dados.
        /// </summary>
        private protected override async void AddTest()
        {
            // Arrange:
            SeedRepository(new OrdemProducaoProdutoProduzidoDomain(), _quantidadeRegistrosDomain); // Inserido itens na tabela, pois codigo de entrada não pode ser null.

            // Production orders are seeded too, into the table reached through the second unit of
            // work given to the service.
            SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            // The base helper fills the DTO's required properties, so the add is not rejected for
            // missing values.
            OrdemProducaoProdutoProduzidoDto value = DefinirValorPropriedadesRequeridas(new OrdemProducaoProdutoProduzidoDto());


            // Act:
            var response = new OkObjectResult(await _OrdemProducaoProdutoProduzidosEndPoint.Add(MockRequest.Object
                , ConfigurationsTest, _serviceOrdemProducaoProdutoProduzido, value));

            var resultado = (NotificationHandleSingle<Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>)
                response.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            string allMessages = String.Join(Environment.NewLine, resultado.Notifications!);

            // Assert:
            Assert.False(resultado.ContainError, allMessages);
            Assert.Equal(StatusCodes.Status201Created, resultado.StatusCode);

            // With ten seeded rows the new record is expected to get id 10 + 1 = 11.
            Assert.Equal(11, resultado.Results!.CodigoId);

            var quantidadeRegistrosBanco = await RepositoryTest.GetCount();
            // The table count must also reach 11, which confirms the insert was saved and not only
            // returned.
            Assert.Equal(11, quantidadeRegistrosBanco);
        }

        /// <summary>
        /// Teste de alteração.
        /// Verificar se após alteração retorna objeto alterado e tal qual objeto seja alterado no banco de dados.
        /// </summary>
        private protected override async void AlterTest()
        {
            // Arrange:
            SeedRepository(new OrdemProducaoProdutoProduzidoDomain(), _quantidadeRegistrosDomain);

            SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            var value = DefinirValorPropriedadesRequeridas(new OrdemProducaoProdutoProduzidoDto());
            // A distinct value is set so the returned DTO and the stored row can be checked for
            // the change.
            value.ValorTotalCustoConsumo = 13.15m;

            // Act:
            var response = new OkObjectResult(await _OrdemProducaoProdutoProduzidosEndPoint.Alter(MockRequest.Object
                , ConfigurationsTest, _serviceOrdemProducaoProdutoProduzido, 5, value));

            var resultado = (NotificationHandleSingle<Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>)
                response.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            string allMessages = String.Join(Environment.NewLine, resultado.Notifications!);

            // Assert:
            Assert.False(resultado.ContainError, allMessages);
            // Alter and patch both report 202 Accepted on success.
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);

            Assert.Equal(13.15m, resultado.Results.ValorTotalCustoConsumo);

            decimal? valorEsperado = resultado.Results.ValorTotalCustoConsumo;

            // // Consulta retorna somente um objeto no banco de dados:
            var registroBanco = await RepositoryTest.Get(5);
            // Row 5 is read back from the repository to confirm the new value was saved, not just
            // echoed.
            Assert.Equal(valorEsperado, registroBanco?.ValorTotalCustoConsumo);
        }

        /// <summary>
        /// Teste de alteração parcial.
        /// Verificar se após alteração retorna objeto alterado e tal qual objeto seja alterado no banco de dados.
        /// </summary>
        private protected override async void PatchTest()
        {
            // Arrange:
            SeedRepository(new OrdemProducaoProdutoProduzidoDomain(), _quantidadeRegistrosDomain, "CodigoEntrada");
            SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            // Each PartialDto pairs a property name with its new value as text; "113.15" has to
            // come back as the decimal 113.15 checked below.
            var valoresAlterados = new[] { new Dto.PartialDto("ValorTotalCustoConsumo", "113.15") };

            // Act:
            var response = new OkObjectResult(await _OrdemProducaoProdutoProduzidosEndPoint.Patch(MockRequest.Object
                , ConfigurationsTest, _serviceOrdemProducaoProdutoProduzido, 7, valoresAlterados));

            var resultado = (NotificationHandleSingle<Dto.OrdemProducao.OrdemProducaoProdutoProduzidoDto>)
                response.Value.GetObjectPropertyValues().Where(x => x.Key == "Value").First().Value;

            string allMessages = String.Join(Environment.NewLine, resultado.Notifications!);

            // Assert:
            Assert.False(resultado.ContainError, allMessages);
            Assert.Equal(StatusCodes.Status202Accepted, resultado.StatusCode);

            Assert.Equal(113.15m, resultado.Results.ValorTotalCustoConsumo);

            decimal? valorEsperado = resultado.Results.ValorTotalCustoConsumo;

            // // Consulta retorna somente um objeto no banco de dados:
            var registroBanco = await RepositoryTest.Get(7);
            // Row 7 is read back to confirm the partial update was saved.
            Assert.Equal(valorEsperado, registroBanco?.ValorTotalCustoConsumo);
        }
    }
}
