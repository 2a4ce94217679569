using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Application.EndPointDefinition.Orcamento;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Service.Orcamento;
using Api.Empresarial.Domain.Orcamento;
using Api.Empresarial.Domain.Services.Orcamento;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using Xunit;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Orcamento;

/// <summary>
///     Testes relacionados a Table OrcamentoServico
/// </summary>
public sealed class OrcamentosServicosTest : BaseEndPointUnitTest<OrcamentoServicoDomain, OrcamentoServicoDto>
{
    /// <summary>
    ///     Definição da classe de endpoint a ser testada
    /// </summary>
    private readonly OrcamentosServicos _OrcamentoServicosEndPoint;

    /// <summary>
    ///     Serviço a ser utilizado na regra de negócio
    /// </summary>
    private readonly ServiceOrcamentoServico _serviceOrcamentoServico;

    /// <summary>
    ///     Quantidade de dados para ser utilizada nos processos de testes
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    /// <summary>
    ///     Construtor padrão da classe
    /// </summary>
    public OrcamentosServicosTest()
    {
        _OrcamentoServicosEndPoint = new OrcamentosServicos();

        // The second unit of work is built over the same Context, so the parent budgets seeded in
        // AddTest, AlterTest and PatchTest are visible to the service.
        _serviceOrcamentoServico = new ServiceOrcamentoServico(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<OrcamentoDomain>(Context));
    }

    #region Métodos sobre escritos da classe base

    /// <summary>
    ///     Teste relacionado ao endpoint GET
    /// </summary>
    private protected override async void GetTest()
    {
        // Seeds 10 rows with ids 1 to 10. The id 3 requested below must stay within that range.
        SeedRepository<OrcamentoServicoDomain>(new OrcamentoServicoDomain(), _quantidadeRegistrosDomain);

        //Obtém o resultado esperado
        var iResult = await _OrcamentoServicosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoServico, 3);

        //Converte o objeto para o tipo desejado
        var result = new OkObjectResult(iResult);

        //Obtém o valor do tipo esperado
        var resultExpected = (NotificationHandleSingle<OrcamentoServicoDto>)result.Value.GetObjectPropertyValues()
                .First(x => x.Key == "Value").Value;

        //Verifica se é esperado o retorno de erro ou não
        Assert.False(resultExpected.ContainError, string.Join(Environment.NewLine, resultExpected.Notifications));

        //Verifica se e é esperado o status code de success ou não
        Assert.Equal(StatusCodes.Status302Found, resultExpected.StatusCode);

        //Verificando se foi retornado o registo em questão
        Assert.True(resultExpected.Results.CodigoId == 3);
    }

    /// <summary>
    ///     Teste relacionado ao endpoint GETALL
    /// </summary>
    private protected override async void GetAllTest()
    {
        SeedRepository(new OrcamentoServicoDomain(), _quantidadeRegistrosDomain);

        //Obtém o resultado esperado
        var iResult = await _OrcamentoServicosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoServico, 1);

        //Converte o objeto para o tipo desejado
        var result = new OkObjectResult(iResult);

        //Obtém o valor do tipo esperado
        var resultExpected = (NotificationHandleSingle<PageResultsDomain<OrcamentoServicoDto>>)result.Value
            .GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        // Joining the notifications makes a failure show which rules the service reported.
        Assert.False(resultExpected.ContainError, string.Join(Environment.NewLine, resultExpected.Notifications));

        //Verifica se e é esperado o status code de success ou não
        Assert.Equal(StatusCodes.Status302Found, resultExpected.StatusCode);

        //Quantidade de registros retornados na pesquisa
        var count = resultExpected.Results.QuantidadeRegistros;

        //Obtém a quantidade de registros da tabela
        var total = await RepositoryTest.GetCount();

        // The returned count is the table total, not the number of items on page 1, so it must
        // equal the repository count of 10.
        Assert.True(count == total, $"Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    /// <summary>
    ///     Teste relacionado ao endpoint ADD
    /// </summary>
    private protected override async void AddTest()
    {
        SeedRepository(new OrcamentoServicoDomain(), _quantidadeRegistrosDomain);
        // Budgets are seeded as well because the service checks the item against its
        // OrcamentoDomain unit of work. Removing this seed changes what the add sees.
        SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        //Registro a ser incluído
        var registerAdd = DefinirValorPropriedadesRequeridas(new OrcamentoServicoDto());

        //Obtém o resultado esperado
        var iResult = await _OrcamentoServicosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoServico, registerAdd);

        //Converte o objeto para o tipo desejado
        var result = new OkObjectResult(iResult);

        //Obtém o valor do tipo esperado
        var resultExpected = (NotificationHandleSingle<OrcamentoServicoDto>)result.Value
            .GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        //Verifica se é esperado o retorno de erro ou não
        Assert.False(resultExpected.ContainError, string.Join(Environment.NewLine, resultExpected.Notifications));

        //Verifica se e é esperado o status code de success ou não
        Assert.Equal(StatusCodes.Status201Created, resultExpected.StatusCode);

        //Validando o retorno do primary key do registro inserido
        Assert.Equal(_quantidadeRegistrosDomain + 1, resultExpected.Results.CodigoId);

        //Verificando se o registro adicionado foi confirmado
        Assert.Equal(_quantidadeRegistrosDomain + 1, await RepositoryTest.GetCount());
    }

    /// <summary>
    ///     Teste relacionado ao endpoint ALTER
    /// </summary>
    private protected override async void AlterTest()
    {
        SeedRepository(new OrcamentoServicoDomain(), _quantidadeRegistrosDomain);
        SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        //Registro a ser alterado
        var registerAlter = DefinirValorPropriedadesRequeridas(new OrcamentoServicoDto());

        // The DTO already holds the required values. Only ValorUnitario is given a distinct value,
        // and the target row is chosen by the id 5 passed to Alter.
        registerAlter.ValorUnitario = 1.45m;

        //Obtém o resultado esperado
        var iResult = await _OrcamentoServicosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoServico, 5, registerAlter);

        //Converte o objeto para o tipo desejado
        var result = new OkObjectResult(iResult);

        //Obtém o valor do tipo esperado
        var resultExpected = (NotificationHandleSingle<OrcamentoServicoDto>)result.Value
            .GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(resultExpected.ContainError, string.Join(Environment.NewLine, resultExpected.Notifications));

        //Verifica se e é esperado o status code de success ou não
        Assert.Equal(StatusCodes.Status202Accepted, resultExpected.StatusCode);

        //Validando o valor alterado no registro
        Assert.Equal(1.45m, resultExpected.Results.ValorUnitario);

        // The value from the response is kept so it can be compared with the stored row.
        var value = resultExpected.Results.ValorUnitario;

        //Obtendo o registro novamente para verificar se o valor foi alterado
        var registroBanco = await RepositoryTest.Get(5);

        // If row 5 is not found, the comparison is against null and fails instead of throwing.
        Assert.Equal(value, registroBanco?.ValorUnitario);
    }

    /// <summary>
    ///     Teste relacionado ao endpoint PATCH
    /// </summary>
    private protected override async void PatchTest()
    {
        // nameof keeps the parent key name in step with the property if it is renamed. Only the
        // Patch tests pass this argument.
        SeedRepository(new OrcamentoServicoDomain(), _quantidadeRegistrosDomain, nameof(OrcamentoServicoDomain.CodigoOrcamento));
        SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

        // Only ValorUnitario is sent. The text "7.15" must convert to 7.15m, so the conversion
        // must read "." as the decimal separator.
        PartialDto[] registerAlter = { new ("ValorUnitario", "7.15") };

        //Obtém o resultado esperado
        var iResult = await _OrcamentoServicosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoServico, 7, registerAlter);

        //Converte o objeto para o tipo desejado
        var result = new OkObjectResult(iResult);

        //Obtém o valor do tipo esperado
        var resultExpected = (NotificationHandleSingle<OrcamentoServicoDto>)result.Value
            .GetObjectPropertyValues().First(x => x.Key == "Value").Value;

        Assert.False(resultExpected.ContainError, string.Join(Environment.NewLine, resultExpected.Notifications));

        //Verifica se e é esperado o status code de success ou não
        Assert.Equal(StatusCodes.Status202Accepted, resultExpected.StatusCode);

        //Validando o valor alterado no registro
        Assert.Equal(7.15m, resultExpected.Results.ValorUnitario);

        var value = resultExpected.Results.ValorUnitario;

        //Obtendo o registro novamente para verificar se o valor foi alterado
        var registroBanco = await RepositoryTest.Get(7);

        // Comparing with the stored row shows the patch was saved, not only applied to the
        // returned DTO.
        Assert.Equal(value, registroBanco?.ValorUnitario);
    }
    #endregion Métodos sobre escritos da classe base
}
