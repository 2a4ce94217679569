/*
 * Tests the purchase-invoice installment endpoint by calling its methods directly, not through
 * HTTP routing. Each test seeds the shared test repository with ten installments, and with ten
 * purchase invoices for writes. It then calls one endpoint method with the mocked request, the
 * test configuration and the service built in the constructor. It unwraps the returned
 * notification handle by reflection and checks the error flag, the status code and the persisted
 * data. The context, repository, mapper, unit of work and seeding helpers come from the base
 * class.
 */
namespace Api.Empresarial.Test.Application.EndPointDefinition.NotasFiscais.NotaCompra;

public sealed class NotasCompraParcelasTest : BaseEndPointUnitTest<NotaCompraParcelaDomain, NotaCompraParcelaDto>
{
    private readonly global::Api.Empresarial.Application.EndPointDefinition.NotasFiscais.NotaCompra.NotasCompraParcelas _notaCompraParcelaEndPoint;

    /// <summary>
    /// Built once per test instance, so every test in this class goes through the same service and
    /// the context it was given.
    /// </summary>
    private readonly ServiceNotaCompraParcela _serviceNotaCompraParcela;

    /// <summary>
    /// Records seeded per entity in each test; Add relies on it when it expects the new record to
    /// get id 11, one past the ten seeded.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

  #region Constructors
    /// <summary>
    /// Inicializa a instância padrão de <see cref="NotasCompraParcelasTest"/>
    /// </summary>
    public NotasCompraParcelasTest()
    {
        _notaCompraParcelaEndPoint = new();

        // The second unit of work is built over the same Context as the base fixtures, so purchase
        // invoices seeded by SeedRepository are visible to the service.
        _serviceNotaCompraParcela = new(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<NotaCompraDomain>(Context));
    }
    #endregion

    #region Métodos de teste
    private protected override async void GetTest()
    {
        // Get and GetAll seed only installments, with no purchase invoices.
        SeedRepository(new NotaCompraParcelaDomain(), _quantidadeRegistrosDomain);

        // The endpoint result is wrapped in an OkObjectResult so that the reflection step below
        // can read its Value.
        OkObjectResult okObjectResult = new(await _notaCompraParcelaEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceNotaCompraParcela, 3));

        // GetObjectPropertyValues lists the properties of the returned object, and the one named
        // "Value" holds the notification handle; First throws if no such property exists.
        NotificationHandleSingle<NotaCompraParcelaDto> resultValue = (NotificationHandleSingle<NotaCompraParcelaDto>)okObjectResult.Value.
                                                                        GetObjectPropertyValues().
                                                                        First(x => x.Key == "Value").Value;

        // The notifications are joined into the failure message, so a failed assertion shows the
        // service's own errors.
        Assert.False(resultValue.ContainError, string.Join(Environment.NewLine, resultValue.Notifications));
        // Successful reads are reported as 302 Found, while adds return 201 Created and updates
        // return 202 Accepted.
        Assert.Equal(StatusCodes.Status302Found, resultValue.StatusCode);
        Assert.True(resultValue.Results.CodigoId == 3);
    }

    private protected override async void GetAllTest()
    {
        SeedRepository(new NotaCompraParcelaDomain(), _quantidadeRegistrosDomain);

        OkObjectResult okObjectResult = new(await _notaCompraParcelaEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceNotaCompraParcela));

        NotificationHandleSingle<PageResultsDomain<NotaCompraParcelaDto>> resultValue = (NotificationHandleSingle<PageResultsDomain<NotaCompraParcelaDto>>)okObjectResult.Value.
                                                                                            GetObjectPropertyValues().
                                                                                            First(x => x.Key == "Value").Value;

        Assert.False(resultValue.ContainError, string.Join(Environment.NewLine, resultValue.Notifications));
        Assert.Equal(StatusCodes.Status302Found, resultValue.StatusCode);

        // The page's record count must equal the repository count, which is 10 after seeding.
        int quantidadeRegistrosTabelaResultado = resultValue.Results.QuantidadeRegistros;
        int totalDeRegistrosPersistido = await RepositoryTest.GetCount();

        Assert.True(quantidadeRegistrosTabelaResultado == totalDeRegistrosPersistido, $"Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
    }

    private protected override async void AddTest()
    {
        SeedRepository(new NotaCompraParcelaDomain(), _quantidadeRegistrosDomain);
        // Writes also seed ten NotaCompraDomain records, which the read tests skip.
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        // The base helper fills the DTO's properties before it is sent for insertion.
        NotaCompraParcelaDto dtoInserir = DefinirValorPropriedadesRequeridas(new NotaCompraParcelaDto());

        OkObjectResult okObjectResult = new(await _notaCompraParcelaEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceNotaCompraParcela, dtoInserir));

        NotificationHandleSingle<NotaCompraParcelaDto> resultValue = (NotificationHandleSingle<NotaCompraParcelaDto>)okObjectResult.Value.
                                                                        GetObjectPropertyValues().
                                                                        First(x => x.Key == "Value").Value;

        Assert.False(resultValue.ContainError, string.Join(Environment.NewLine, resultValue.Notifications));
        Assert.Equal(StatusCodes.Status201Created, resultValue.StatusCode);
        Assert.Equal(11, resultValue.Results.CodigoId);
        // The repository count must rise from 10 to 11, showing that the insert was persisted.
        Assert.Equal(11, await RepositoryTest.GetCount());
    }

    private protected override async void AlterTest()
    {
        SeedRepository(new NotaCompraParcelaDomain(), _quantidadeRegistrosDomain);
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        NotaCompraParcelaDto dtoAlterar = DefinirValorPropriedadesRequeridas(new NotaCompraParcelaDto());
        // Only ValorParcela is set beyond the helper's values, so it is the field checked after
        // the update of record 5.
        dtoAlterar.ValorParcela = 13.05m;

        OkObjectResult okObjectResult = new(await _notaCompraParcelaEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceNotaCompraParcela, 5, dtoAlterar));

        NotificationHandleSingle<NotaCompraParcelaDto> resultValue = (NotificationHandleSingle<NotaCompraParcelaDto>)okObjectResult.Value.
                                                                        GetObjectPropertyValues().
                                                                        First(x => x.Key == "Value").Value;

        Assert.False(resultValue.ContainError, string.Join(Environment.NewLine, resultValue.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, resultValue.StatusCode);
        Assert.Equal(13.05m, resultValue.Results.ValorParcela);

        decimal? valorItem = resultValue.Results.ValorParcela;
        // Record 5 is read back from the repository, so the test checks the stored value and not
        // only the one echoed in the response.
        Assert.Equal(valorItem, (await RepositoryTest.Get(5))?.ValorParcela);
    }

    private protected override async void PatchTest()
    {
        // This seeding call passes "CodigoEntrada" as an extra argument, unlike the other tests.
        SeedRepository(new NotaCompraParcelaDomain(), _quantidadeRegistrosDomain, "CodigoEntrada");
        SeedRepository(new NotaCompraDomain(), _quantidadeRegistrosDomain);

        // Patches are given as property-name and string-value pairs; "3.615" must convert to
        // 3.615m for the assertions below to pass.
        PartialDto[] partialDtos = { new("ValorParcela", "3.615") };

        OkObjectResult okObjectResult = new(await _notaCompraParcelaEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceNotaCompraParcela, 7, partialDtos));

        NotificationHandleSingle<NotaCompraParcelaDto> resultValue = (NotificationHandleSingle<NotaCompraParcelaDto>)okObjectResult.Value.
                                                                        GetObjectPropertyValues().
                                                                        First(x => x.Key == "Value").Value;

        Assert.False(resultValue.ContainError, string.Join(Environment.NewLine, resultValue.Notifications));
        Assert.Equal(StatusCodes.Status202Accepted, resultValue.StatusCode);
        Assert.Equal(3.615m, resultValue.Results.ValorParcela);

        decimal? valorItem = resultValue.Results.ValorParcela;
        // As in AlterTest, record 7 is read back to confirm that the partial update reached
        // storage.
        Assert.Equal(valorItem, (await RepositoryTest.Get(7))?.ValorParcela);
    }
    #endregion
}
