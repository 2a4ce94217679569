/*
 * Unit tests that drive the production-order endpoint through a ServiceOrdemProducao built on the
 * test base's configuration, mapper and unit of work. Each test seeds ten production orders, calls
 * one endpoint method, pulls the NotificationHandleSingle out of the result's Value property and
 * checks its error flag, HTTP status and payload. Add, alter and patch are also checked against
 * RepositoryTest, so the service and that repository must share one store. Records are identified
 * by CodigoEntrada, and ValorOrdemProducao is the field checked after writes.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.OrdemProducao;
using Api.Empresarial.Application.EndPointDefinition.OrdemProducao;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.OrdemProducao;
using Api.Empresarial.Domain.Services.OrdemProducao;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.OrdemProducao
{
    public sealed class OrdensProducaoTest : BaseEndPointUnitTest<OrdemProducaoDomain, OrdemProducaoDto>
    {
        private readonly OrdensProducao _ordensProducaoEndPoint;
        private readonly ServiceOrdemProducao _serviceOrdemProducao;
        /// <summary>
        /// Rows seeded per test; the add test expects the new key and row count to be 10 + 1 = 11.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        public OrdensProducaoTest() : base()
        {
            _ordensProducaoEndPoint = new OrdensProducao();
            // Only the single unit of work is passed, and no other entity needs seeding for these
            // tests to pass validation.
            _serviceOrdemProducao = new ServiceOrdemProducao(ConfigurationsTest, MapperTest, UnitOfWorkTest);
        }

        private protected override async void GetTest()
        {
            base.SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            var actionResult = await _ordensProducaoEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducao,
                3);

            var retorno = new OkObjectResult(actionResult);
            
            // OkObjectResult keeps the endpoint result in Value, and its "Value" property, read by
            // reflection through XAct's GetObjectPropertyValues, holds the notification.
            var notification = (NotificationHandleSingle<OrdemProducaoDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            // Any error notifications are joined into the failure message so the cause shows in
            // the test output.
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);
            // Ten seeded rows take keys 1 to 10, as the add test's expected key 11 implies, so id
            // 3 must exist and come back with CodigoEntrada 3.
            Assert.True(notification.Results.CodigoEntrada == 3);
        }

        private protected override async void GetAllTest()
        {
            base.SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            var actionResult =  await _ordensProducaoEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducao, 1);

            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<PageResultsDomain<OrdemProducaoDto>>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status302Found, notification.StatusCode);

            // The reported total is compared with GetCount(null), the unfiltered repository count,
            // so it must cover every matching row; with ten seeded rows both values are 10.
            var quantidadeRegistrosRetornados = notification.Results.QuantidadeRegistros;

            var quantidadeRegistrosConsultados = await RepositoryTest.GetCount(null);

            Assert.True(quantidadeRegistrosRetornados == quantidadeRegistrosConsultados,
                "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        private protected override async void AddTest()
        {
            base.SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);
            
            var ordemProducaoDto = DefinirValorPropriedadesRequeridas<OrdemProducaoDto>(new OrdemProducaoDto());
            
            var actionResult = await _ordensProducaoEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducao,
                ordemProducaoDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemProducaoDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status201Created, notification.StatusCode);
            // The created order must receive the next key after the ten seeded ones, 11, and the
            // table must then hold 11 rows.
            Assert.Equal(_quantidadeRegistrosDomain + 1, notification.Results.CodigoEntrada);
            
            Assert.Equal(_quantidadeRegistrosDomain + 1, await RepositoryTest.GetCount(null));
        }

        private protected override async void AlterTest()
        {
            base.SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);

            var ordemProducaoDto = DefinirValorPropriedadesRequeridas<OrdemProducaoDto>(new OrdemProducaoDto());

            // A distinctive amount, which the response and stored record 5 must both carry, ties
            // the result to this update.
            var valor = 11583.15M;
            ordemProducaoDto.ValorOrdemProducao = valor;
            
            var actionResult = await _ordensProducaoEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducao,
                5, ordemProducaoDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemProducaoDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
            Assert.Equal(valor, notification.Results.ValorOrdemProducao);
            
            decimal? valorAlterado = notification.Results.ValorOrdemProducao;

            // Reading record 5 from the repository shows the change was persisted; if the record
            // is missing, the null-conditional yields null and the assertion fails instead of
            // throwing.
            var ordemProducao = await RepositoryTest.Get(5);
            
            Assert.Equal(valorAlterado, ordemProducao?.ValorOrdemProducao);
        }

        private protected override async void PatchTest()
        {
            base.SeedRepository(new OrdemProducaoDomain(), _quantidadeRegistrosDomain);
            
            // Two fields are patched together: "11583.15" must parse to 11583.15M and CodigoStatus
            // is set from "1"; only the amount is asserted, so the status value is covered just by
            // the patch raising no error.
            var partialDto = new[]
            {
                new PartialDto(nameof(OrdemProducaoDto.ValorOrdemProducao), "11583.15"),
                new PartialDto(nameof(OrdemProducaoDto.CodigoStatus), "1"),
            };

            var actionResult = await _ordensProducaoEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrdemProducao,
                7, partialDto);
            
            var retorno = new OkObjectResult(actionResult);
            
            var notification = (NotificationHandleSingle<OrdemProducaoDto>)retorno.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value;
            
            Assert.False(notification.ContainError, string.Join(Environment.NewLine, notification.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, notification.StatusCode);
            Assert.Equal(11583.15M, notification.Results.ValorOrdemProducao);
            
            decimal? valorAlterado = notification.Results.ValorOrdemProducao;

            // Record 7 is read back so that the stored amount, not only the response, must equal
            // 11583.15M.
            var ordemProducao = await RepositoryTest.Get(7);
            
            Assert.Equal(valorAlterado, ordemProducao?.ValorOrdemProducao);
        }
    }
}
