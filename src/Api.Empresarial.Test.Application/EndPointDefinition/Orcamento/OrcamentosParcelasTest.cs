/*
 * Exercises the OrcamentosParcelas endpoint's Get, GetAll, Add, Alter and Patch calls against a
 * ServiceOrcamentoParcela built from the base fixture's configuration, mapper, unit of work and
 * context. Each test seeds ten OrcamentoParcelaDomain records, and the write tests also seed ten
 * OrcamentoDomain records. It then calls the endpoint with the mocked request and unwraps the
 * returned IResult into a NotificationHandleSingle envelope. Assertions check that the envelope
 * has no error and carries the expected status code and data. The write tests also compare the
 * returned value with what RepositoryTest reads back.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Application.EndPointDefinition.Orcamento;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Orcamento;
using Api.Empresarial.Domain.Services.Orcamento;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using XAct;
using Xunit;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Orcamento;

/// <summary>
/// The generic arguments tie the inherited RepositoryTest and base.SeedRepository to
/// OrcamentoParcelaDomain, while the DTO type is what the endpoint returns.
/// </summary>
public sealed class OrcamentosParcelasTest : BaseEndPointUnitTest<OrcamentoParcelaDomain, OrcamentoParcelaDto>
{
    private readonly OrcamentosParcelas _OrcamentoParcelasEndPoint;
    private readonly ServiceOrcamentoParcela _serviceOrcamentoParcela;
    /// <summary>
    /// Ten seeded rows fix the expected numbers below: ids 3, 5 and 7 exist, and an add yields id
    /// 11 and a count of 11.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    public OrcamentosParcelasTest()
    {
        _OrcamentoParcelasEndPoint = new OrcamentosParcelas();
        // The service also receives a UnitOfWork for OrcamentoDomain built over the same Context
        // as the fixture, beside the fixture's own unit of work.
        _serviceOrcamentoParcela = new ServiceOrcamentoParcela(ConfigurationsTest, MapperTest, UnitOfWorkTest!, new UnitOfWork<OrcamentoDomain>(Context));
    }

    private protected async override void GetTest()
    {
        base.SeedRepository(new OrcamentoParcelaDomain(), _quantidadeRegistrosDomain);

        // Asks for id 3 out of the ten seeded records.
        IResult endPointResult = await _OrcamentoParcelasEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoParcela, 3);

        // The IResult is wrapped in an OkObjectResult and its "Value" property is read by
        // reflection to reach the envelope; First throws if no property has that key.
        OkObjectResult results = new(endPointResult);
        NotificationHandleSingle<OrcamentoParcelaDto>? validData = (NotificationHandleSingle<OrcamentoParcelaDto>?)results.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(validData!.ContainError, string.Join(Environment.NewLine, validData.Notifications));
        // Reads report 302 Found in the envelope's StatusCode, not 200.
        Assert.Equal(StatusCodes.Status302Found, validData.StatusCode);
        Assert.True(validData.Results.CodigoId == 3);
    }

    private protected async override void GetAllTest()
    {
        base.SeedRepository(new OrcamentoParcelaDomain(), _quantidadeRegistrosDomain);

        IResult endPointResult = await _OrcamentoParcelasEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoParcela, 1);

        OkObjectResult results = new(endPointResult);
        NotificationHandleSingle<PageResultsDomain<OrcamentoParcelaDto>>? validData = (NotificationHandleSingle<PageResultsDomain<OrcamentoParcelaDto>>?)results.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(validData!.ContainError, string.Join(Environment.NewLine, validData.Notifications));
        Assert.Equal(StatusCodes.Status302Found, validData.StatusCode);
        int qtdRegistroRetornado = validData.Results.QuantidadeRegistros;
        // With ten seeded rows both counts should be 10; a mismatch fails with the message below.
        int qtdRegistroBanco = await RepositoryTest.GetCount();
        Assert.True(qtdRegistroRetornado == qtdRegistroBanco, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    private protected async override void AddTest()
    {
        base.SeedRepository(new OrcamentoParcelaDomain(), _quantidadeRegistrosDomain);
        // Write tests seed OrcamentoDomain rows too, through the generic overload rather than
        // base.SeedRepository, so those records exist alongside the installments.
        this.SeedRepository<OrcamentoDomain>(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        OrcamentoParcelaDto objectAdd = DefinirValorPropriedadesRequeridas(new OrcamentoParcelaDto());

        IResult endPointResult = await _OrcamentoParcelasEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoParcela, objectAdd);

        OkObjectResult results = new(endPointResult);
        NotificationHandleSingle<OrcamentoParcelaDto>? returnAdd = (NotificationHandleSingle<OrcamentoParcelaDto>?)results.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(returnAdd!.ContainError, string.Join(Environment.NewLine, returnAdd.Notifications));
        Assert.Equal(StatusCodes.Status201Created, returnAdd.StatusCode);
        // Ten seeded records plus one added gives both the new CodigoId and the repository count
        // of 11.
        Assert.Equal(11, returnAdd.Results.CodigoId);
        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    private protected async override void AlterTest()
    {
        base.SeedRepository(new OrcamentoParcelaDomain(), _quantidadeRegistrosDomain);
        this.SeedRepository<OrcamentoDomain>(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        OrcamentoParcelaDto objectAlter = DefinirValorPropriedadesRequeridas(new OrcamentoParcelaDto());
        // The distinct value 1.45 lets the test tell the altered record apart from its seeded
        // state.
        objectAlter.ValorParcela = 1.45M;

        IResult endPointResult = await _OrcamentoParcelasEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoParcela, 5, objectAlter);

        OkObjectResult results = new(endPointResult);
        NotificationHandleSingle<OrcamentoParcelaDto>? returnAlter = (NotificationHandleSingle<OrcamentoParcelaDto>?)results.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(returnAlter!.ContainError, string.Join(Environment.NewLine, returnAlter.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, returnAlter.StatusCode);
        Assert.Equal(1.45M, returnAlter.Results.ValorParcela);

        decimal? newValueParcela = returnAlter.Results.ValorParcela;
        // Reads id 5 back from the repository, so the check covers the stored value and not just
        // the response; a null from the null-conditional read would fail the comparison.
        decimal? valueParcelaDb = (await RepositoryTest.Get(5))?.ValorParcela;

        Assert.Equal(newValueParcela, valueParcelaDb);
    }

    private protected async override void PatchTest()
    {
        // Only this seed passes the extra "CodigoOrcamento" argument to SeedRepository.
        SeedRepository(new OrcamentoParcelaDomain(), _quantidadeRegistrosDomain, "CodigoOrcamento");
        this.SeedRepository<OrcamentoDomain>(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        // The patch names the property and sends its value as the string "7.15", which must come
        // back as the decimal 7.15.
        PartialDto[] objectPatch = new[] { new PartialDto("ValorParcela", "7.15") };

        IResult endPointResult = await _OrcamentoParcelasEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoParcela, 7, objectPatch);
        OkObjectResult results = new(endPointResult);
        NotificationHandleSingle<OrcamentoParcelaDto>? returnPatch = (NotificationHandleSingle<OrcamentoParcelaDto>?)results.Value!.GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(returnPatch!.ContainError, string.Join(Environment.NewLine, returnPatch.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, returnPatch.StatusCode);
        Assert.Equal(7.15M, returnPatch.Results.ValorParcela);

        decimal? newValueParcela = returnPatch.Results.ValorParcela;
        // Reads id 7 back to confirm that the patched value was stored.
        decimal? valueParcelaDb = (await RepositoryTest.Get(7))?.ValorParcela;

        Assert.Equal(newValueParcela, valueParcelaDb);
    }
}
