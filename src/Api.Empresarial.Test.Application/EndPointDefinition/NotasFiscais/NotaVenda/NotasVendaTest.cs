/*
 * Unit tests for the sales-note endpoint that call its handlers directly, without an HTTP host.
 * Each test first seeds the base class's repository with ten blank domain records. It then calls
 * one endpoint method with the mocked request, the test configuration and a service built on the
 * base's test infrastructure. It unwraps the NotificationHandleSingle carried in the result's
 * Value property and asserts on its error flag, status code and payload. Write tests also re-read
 * the repository to confirm that the change was persisted.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.NotasFiscais.NotaVenda;
using Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.Enumeradores;
using Api.Empresarial.Domain.NotasFiscais.NotaVenda;
using Api.Empresarial.Domain.Services.NotasFiscais.NotaVenda;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Primitives;
using Moq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Xunit;
using XAct;
using Business = Api.Empresarial.Domain.Business;

namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaVenda
{
    public sealed class NotasVendaTest : BaseEndPointUnitTest<NotaVendaDomain, NotaVendaDto>
    {
        private readonly NotasVenda _notaVendaEndPoint;
        /// <summary>
        /// Built from the base class's configuration, mapper and unit of work; the repository
        /// assertions that follow each endpoint call rely on this service writing where
        /// RepositoryTest reads.
        /// </summary>
        private readonly ServiceNotaVenda _serviceNotaVenda;

        public NotasVendaTest() : base()
        {
            _notaVendaEndPoint = new NotasVenda();
            _serviceNotaVenda = new ServiceNotaVenda(ConfigurationsTest, MapperTest, UnitOfWorkTest);
        }

        /// <summary>
        /// The add test hard-codes 11, which is this count plus one, so changing this value means
        /// updating those expectations.
        /// </summary>
        private const int _quantidadeRegistrosDomain = 10;

        #region "Testes Métodos API"
        async private protected override void GetTest()
        {
            // Seeds ten records, so code 3 requested below falls inside the seeded range.
            base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            // Wrapping the endpoint's returned object lets the test reach it through Value and
            // inspect its public properties.
            OkObjectResult? result = new OkObjectResult(await _notaVendaEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaVenda, 3));

            // The handler sits in a property named "Value" on the endpoint result and is found by
            // name through reflection; First throws if no such property exists.
            Business.ValidateData.NotificationHandleSingle<NotaVendaDto> retorno =
                (Business.ValidateData.NotificationHandleSingle<NotaVendaDto>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

            // Joining the notifications into the assertion message makes a failing test print
            // every validation message the service produced.
            Assert.False(retorno.ContainError, string.Join(Environment.NewLine, retorno.Notifications));
            // Successful reads report 302 Found in the handler's own StatusCode field, which is
            // separate from any HTTP response code.
            Assert.Equal(StatusCodes.Status302Found, retorno.StatusCode);
            Assert.True(retorno.Results.CodigoLancamento == 3);
        }

        async private protected override void GetAllTest()
        {
            base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            OkObjectResult result = new OkObjectResult(await _notaVendaEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaVenda, 1));

            Business.ValidateData.NotificationHandleSingle<PageResultsDomain<NotaVendaDto>> retorno =
                (Business.ValidateData.NotificationHandleSingle<PageResultsDomain<NotaVendaDto>>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

            Assert.False(retorno.ContainError, string.Join(Environment.NewLine, retorno.Notifications));
            Assert.Equal(StatusCodes.Status302Found, retorno.StatusCode);

            int quantidadeRegistros = retorno.Results.QuantidadeRegistros;

            int totalRegistros = await RepositoryTest.GetCount();

            // Passes only if QuantidadeRegistros equals the repository's full count, here the ten
            // seeded records.
            Assert.True(quantidadeRegistros == totalRegistros, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
        }

        async private protected override void AddTest()
        {
            base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            // Fills the DTO's required properties through the base helper so the service's
            // validation accepts the insert.
            NotaVendaDto objetoDto = DefinirValorPropriedadesRequeridas(new NotaVendaDto());

            OkObjectResult result = new OkObjectResult(await _notaVendaEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaVenda, objetoDto));

            Business.ValidateData.NotificationHandleSingle<NotaVendaDto> retorno =
                (Business.ValidateData.NotificationHandleSingle<NotaVendaDto>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

            Assert.False(retorno.ContainError, string.Join(Environment.NewLine, retorno.Notifications));
            Assert.Equal(StatusCodes.Status201Created, retorno.StatusCode);
            // With ten seeded records, the new record is expected to receive code 11, which
            // assumes codes are assigned in sequence.
            Assert.Equal(11, retorno.Results.CodigoLancamento);

            int totalRegistros = await RepositoryTest.GetCount();
            // Confirms the insert was persisted: ten seeded records plus one added gives 11.
            Assert.Equal(11, totalRegistros);
        }

        async private protected override void AlterTest()
        {
            base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            NotaVendaDto objetoDto = DefinirValorPropriedadesRequeridas(new NotaVendaDto());
            // Setting a status that differs from the seeded default lets the assertions detect
            // that the update actually took effect.
            objetoDto.CodigoStatus = StatusLancamento.Recebido;

            OkObjectResult result = new OkObjectResult(await _notaVendaEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaVenda, 5, objetoDto));

            Business.ValidateData.NotificationHandleSingle<NotaVendaDto> retorno =
                (Business.ValidateData.NotificationHandleSingle<NotaVendaDto>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

            Assert.False(retorno.ContainError, string.Join(Environment.NewLine, retorno.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, retorno.StatusCode);
            Assert.Equal(StatusLancamento.Recebido, retorno.Results.CodigoStatus);

            StatusLancamento? statusEsperado = retorno.Results.CodigoStatus;
            // Re-reading record 5 checks persistence rather than the echoed DTO; if the record is
            // missing, the null-conditional yields null and the comparison fails.
            StatusLancamento? statusNoBanco = (await RepositoryTest.Get(5))?.CodigoStatus;
            Assert.Equal(statusEsperado, statusNoBanco);
        }

        async private protected override void PatchTest()
        {
            base.SeedRepository(new NotaVendaDomain(), _quantidadeRegistrosDomain);

            // A partial update is a property name plus a string value; here "5.615" must come back
            // as the decimal 5.615m on ValorTotal.
            PartialDto[]? parametros = new PartialDto[]
            {
                new PartialDto(nameof(NotaVendaDto.ValorTotal), "5.615")
            };

            OkObjectResult result = new OkObjectResult(await _notaVendaEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaVenda, 7, parametros));

            Business.ValidateData.NotificationHandleSingle<NotaVendaDto> retorno =
                (Business.ValidateData.NotificationHandleSingle<NotaVendaDto>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

            Assert.False(retorno.ContainError, string.Join(Environment.NewLine, retorno.Notifications));
            Assert.Equal(StatusCodes.Status202Accepted, retorno.StatusCode);
            Assert.Equal(5.615m, retorno.Results.ValorTotal);

            decimal? valorEsperado = retorno.Results.ValorTotal;
            // Reads record 7 back from the repository so the test fails if the patch was only
            // applied to the returned DTO.
            decimal? valorNoBanco = (await RepositoryTest.Get(7))?.ValorTotal;
            Assert.Equal(valorEsperado, valorNoBanco);
        }
        #endregion
    }
}
