/*
 * Tests ServiceBase directly, against its own in-memory SqlServerContext seeded with materials
 * keyed 1, 2 and 5, so that key generation and filtering are checked across a gap in the keys. The
 * constructor loads the IoC only to resolve the IMapper. The unit of work wraps the hand-built
 * context, not the fixture's shared database.
 */
using Api.Empresarial.Application.Dto.Material;
using Api.Empresarial.Domain.Material;

namespace Api.Empresarial.Test.Application.Domain.Services.Base;

public sealed class ServiceBaseTest : BaseUnitTest
{
    private readonly ServiceBase<MaterialDomain, MaterialDto> _service;

    public ServiceBaseTest()
    {
        InfrastructureConfigureIoc.LoadIoc(Builder.Services, ConfigurationsTest);

        // Banco próprio: as chaves 1, 2 e 5 não são as que o InMemory geraria em sequência
        var context = new SqlServerContext(new DbContextOptionsBuilder<SqlServerContext>().UseInMemoryDatabase(Guid.NewGuid().ToString()).Options);
        context.AddRange(
            new MaterialDomain { CodigoMaterial = 1, CodigoTipoItem = "10" },
            new MaterialDomain { CodigoMaterial = 2, CodigoTipoItem = "20" },
            new MaterialDomain { CodigoMaterial = 5, CodigoTipoItem = "10" });
        context.SaveChanges();

        _service = new ServiceBase<MaterialDomain, MaterialDto>(ConfigurationsTest, Builder.Services.BuildServiceProvider().GetService<IMapper>(), new UnitOfWork<MaterialDomain>(context));
    }

    [Fact(DisplayName = "AddNoIdentity define a chave pela maior chave, sem repetir uma já usada")]
    public async Task AddNoIdentityTest()
    {
        var primeiro = await _service.AddNoIdentity(new NotificationHandleSingle<MaterialDto>(), new MaterialDto { CodigoTipoItem = "30", DescricaoMaterial = "Novo" });
        var segundo = await _service.AddNoIdentity(new NotificationHandleSingle<MaterialDto>(), new MaterialDto { CodigoTipoItem = "40", DescricaoMaterial = "Outro" });

        Assert.False(segundo.ContainError, string.Join(Environment.NewLine, segundo.Notifications));
        // With keys 1, 2 and 5, the first insert takes max 5 + 1 = 6 and the second sees 6 as the
        // max and takes 7. A count-based key (3 + 1 = 4) would fail this assert.
        Assert.Equal(new[] { 6, 7 }, new[] { primeiro.Results.CodigoMaterial, segundo.Results.CodigoMaterial });
    }

    [Fact(DisplayName = "GetAll com predicate retorna só os registros que o atendem")]
    public async Task GetAllPredicateTest()
    {
        var notifications = await _service.GetAll(new NotificationHandleSingle<PageResultsDomain<MaterialDto>>(), x => x.CodigoTipoItem == "10", 1);

        Assert.Equal(2, notifications.Results.QuantidadeRegistros);
        // The predicate keeps keys 1 and 5 and skips 2, which has type "20". The expected order is
        // ascending key.
        Assert.Equal(new[] { 1, 5 }, notifications.Results.Registros.Select(x => x.CodigoMaterial));
    }
}
