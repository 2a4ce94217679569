/*
 * Tests the Materiais endpoint with a ServiceMaterial built on the base fixture's configuration,
 * mapper and unit of work, and with a mocked request. Five overrides fill the base class's Get,
 * GetAll, Add, Alter and Patch slots. The Fact methods cover business-rule validation, primary-key
 * protection on Patch, delete, and a token signed with another key. Most tests seed ten materials
 * first. The asserts rely on keys 1 to 10 existing afterwards. Each test then unwraps the payload
 * from the result's Value property and checks its notifications and status code.
 */
using Microsoft.AspNetCore.Mvc;
using Api.Empresarial.Domain.Core.Interface.Service.Material;
using Api.Empresarial.Domain.Material;
using Api.Empresarial.Domain.Services.Material;
using Api.Empresarial.Application.Dto.Material;
using Xunit;
using XAct;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.EndPointDefinition.Material;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Material;

public sealed class MateriaisTest : BaseEndPointUnitTest<MaterialDomain, MaterialDto>
{
    private readonly Materiais _materiaisEndPoint;
    private readonly ServiceMaterial _serviceMaterial;

    /// <summary>
    /// Ten seeded rows keep Get(3), Alter(5), Patch(7) and Delete(9) inside the range, and make Add
    /// expect the new key 11.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    public MateriaisTest()
    {
        _materiaisEndPoint = new Materiais();
        // Built by hand over UnitOfWorkTest. The asserts read back through RepositoryTest and
        // expect to see what this service wrote.
        _serviceMaterial = new ServiceMaterial(ConfigurationsTest, MapperTest, UnitOfWorkTest);
    }

    #region Teste Endpoint Class
    //Como não existe uma aplicação inteira rodando na memória, não existe a conversão de predicate, logo
    //Não consigo usar o middleware empresarial, e por isto, não faço a validação de parâmetros, logo,
    //Será retornado conteúdo mesmo que o parâmetro esteja errado

    private protected override async void GetTest()
    {
        //Arrange - Must unique in all classes
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        //Act
        var actionResult = await _materiaisEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceMaterial, 3);
        // OkObjectResult.Value is the same IResult object. The reflective lookup below then pulls
        // the endpoint's payload out of its Value property.
        var okObjectResult = new OkObjectResult(actionResult);
        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        // For reads, the endpoint reports 302 Found as its success code inside the payload.
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);
        Assert.True(notificationHandleSingle.Results.CodigoMaterial == 3);
    }

    private protected override async void GetAllTest()
    {
        //Arrange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);
        int paginaAtual = 1;

        // Page 1 of the ten seeded rows.
        var actionResult = await _materiaisEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceMaterial, paginaAtual);
        var okObjectResult = new OkObjectResult(actionResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();

        var notificationHandleSingle = (NotificationHandleSingle<PageResultsDomain<MaterialDto>>)okObjectResultObj.Value;

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status302Found, notificationHandleSingle.StatusCode);

        int quantidadeRegistrosRetornado = notificationHandleSingle.Results.QuantidadeRegistros;
        // GetCount(null) counts every row, so QuantidadeRegistros must equal the total in the
        // table (10 after seeding).
        int quantidadeRegistrosNoBanco = await RepositoryTest.GetCount(null);

        Assert.True(quantidadeRegistrosRetornado == quantidadeRegistrosNoBanco
            , "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    private protected override async void AddTest()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        // Required properties get generated values. CodigoTipoItem is then set to digits only,
        // because AddValidateTipoItem shows that "456AQ" is rejected.
        var materialDto = BaseUnitTest.DefinirValorPropriedadesRequeridas(new MaterialDto());
        materialDto.CodigoTipoItem = "1234";

        //Act
        var actionResult = await _materiaisEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceMaterial, materialDto);
        var okObjectResult = new OkObjectResult(actionResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status201Created, notificationHandleSingle.StatusCode);
        // Ten seeded rows plus this insert give 11, both as the new key and as the table count.
        Assert.Equal(11, notificationHandleSingle.Results.CodigoMaterial);
        Assert.Equal(11, await RepositoryTest.GetCount(null));
    }

    private protected override async void AlterTest()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        var materialDto = BaseUnitTest.DefinirValorPropriedadesRequeridas(new MaterialDto());
        materialDto.DescricaoMaterial = "Teste Alter";
        materialDto.CodigoTipoItem = "1234";

        //Act
        var iResult = await _materiaisEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceMaterial, 5, materialDto);
        var okObjectResult = new OkObjectResult(iResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);
        Assert.Equal("Teste Alter", notificationHandleSingle.Results.DescricaoMaterial);

        var descricaoEsperada = notificationHandleSingle.Results.DescricaoMaterial;
        // Reads from the repository rather than trusting the echoed DTO.
        var entidade = await RepositoryTest.Get(5);

        Assert.Equal(descricaoEsperada, entidade?.DescricaoMaterial);
    }

    private protected override async void PatchTest()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        // Only CodigoTipoItem changes, so a successful patch must leave the rest of row 7 as
        // seeded and report 202.
        var partialDtos = new PartialDto[]
        {
            new PartialDto("CodigoTipoItem", "5656")
        };

        //Act
        var iResult = await _materiaisEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceMaterial, 7, partialDtos);
        var okObjectResult = new OkObjectResult(iResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, notificationHandleSingle.StatusCode);
        Assert.Equal("5656", notificationHandleSingle.Results.CodigoTipoItem);

        var descricaoEsperada = notificationHandleSingle.Results.CodigoTipoItem;
        var entidade = await RepositoryTest.Get(7);

        Assert.Equal(descricaoEsperada, entidade?.CodigoTipoItem);
    }

    //Delete ignorado
    #endregion Teste Endpoint Class

    #region Teste Validação

    [Fact(DisplayName = "Validar regra de negocio CodigoTipoItem")]
    private async void AddValidateTipoItem()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        var materialDto = BaseUnitTest.DefinirValorPropriedadesRequeridas(new MaterialDto());
        // A value with letters triggers the ValidarRegrasNegocio rule on CodigoTipoItem.
        materialDto.CodigoTipoItem = "456AQ";

        //Act
        var actionResult = await _materiaisEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceMaterial, materialDto);
        var okObjectResult = new OkObjectResult(actionResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.True(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Contains("ValidarRegrasNegocio", notificationHandleSingle.Notifications.First().Key); //Apenas a descrição do erro não é alterada ao alterar de idioma
        Assert.Equal(StatusCodes.Status400BadRequest, notificationHandleSingle.StatusCode);
        // Both the payload and the HTTP result itself must carry 400. The second cast relies on
        // the result implementing IStatusCodeHttpResult.
        Assert.Equal(StatusCodes.Status400BadRequest, ((IStatusCodeHttpResult)actionResult).StatusCode);
    }

    [Fact(DisplayName = "Validar proteção contra alteração de chave primária")]
    private async void PatchChavePrimariaTest()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        // The second entry tries to change the primary key of row 7. The whole patch is expected
        // to fail with a Merge notification, even though the CodigoTipoItem entry alone is valid.
        var partialDtos = new PartialDto[]
        {
            new PartialDto("CodigoTipoItem", "5656"),
            new PartialDto("CodigoMaterial", "1568")
        };

        //Act
        var iResult = await _materiaisEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceMaterial, 7, partialDtos);
        var okObjectResult = new OkObjectResult(iResult);

        var okObjectResultObj = (from obj in okObjectResult.Value.GetObjectPropertyValues()
                                 where obj.Key == "Value"
                                 select obj).First();
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)okObjectResultObj.Value;

        //Assert
        Assert.True(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Contains("Merge", notificationHandleSingle.Notifications.First().Key);
        // The payload reports 204 while the HTTP result carries 200, and the test pins both
        // values.
        Assert.Equal(StatusCodes.Status204NoContent, notificationHandleSingle.StatusCode);
        Assert.Equal(StatusCodes.Status200OK, ((IStatusCodeHttpResult)iResult).StatusCode);
    }

    [Fact(DisplayName = "Delete registro por ID")]
    private async void DeleteTest()
    {
        //Arange
        base.SeedRepository(new MaterialDomain(), _quantidadeRegistrosDomain, null);

        //Act
        var iResult = await _materiaisEndPoint.Delete(MockRequest.Object, ConfigurationsTest, _serviceMaterial, 9);
        // Delete's result is unwrapped directly, without the OkObjectResult wrapper used by the
        // other tests.
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)iResult.GetObjectPropertyValues()["Value"];

        //Assert
        Assert.False(notificationHandleSingle.ContainError, string.Join(Environment.NewLine, notificationHandleSingle.Notifications));
        Assert.Equal(StatusCodes.Status200OK, notificationHandleSingle.StatusCode);
        // A null read of key 9 confirms that the row was removed from the store.
        Assert.Null(await RepositoryTest.GetNoTracking(9));
    }

    [Fact(DisplayName = "Validar token assinado com outra chave")]
    private async void TokenOutraChaveTest()
    {
        //Arange
        var configuracaoOutraChave = new ConfigurationBuilder().AddConfiguration(ConfigurationsTest)
            .AddInMemoryCollection(new Dictionary<string, string?> { ["Jwt:Key"] = new string('x', 64) }).Build();
        var request = new Mock<HttpRequest>();
        // The token has no claims and is signed with the other key.
        request.Setup(x => x.Headers.Authorization).Returns(new StringValues($"Bearer {TokenJwt.GenerateTokenJwt(configuracaoOutraChave, new List<(string, string)>())}"));

        //Act
        var iResult = await _materiaisEndPoint.Get(request.Object, ConfigurationsTest, _serviceMaterial, 3);
        var notificationHandleSingle = (NotificationHandleSingle<MaterialDto>)iResult.GetObjectPropertyValues()["Value"];

        //Assert
        Assert.Equal(StatusCodes.Status401Unauthorized, notificationHandleSingle.StatusCode);
        Assert.Null(notificationHandleSingle.Results);
    }
    #endregion Teste Validação
}
