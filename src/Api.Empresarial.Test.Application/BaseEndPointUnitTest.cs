/*
 * Base for endpoint tests of one entity type and its transfer type. The constructor wires the
 * application's mapper, an EF Core in-memory context, a unit of work and the generic service over
 * them, plus a mocked HTTP request carrying a Bearer token. Derived classes seed rows through
 * SeedRepository before calling the service, and supply the five abstract tests. Seeding builds
 * entities by reflection, numbering the [Key] property from 1, and ignores keys already present in
 * the shared store.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Api.Empresarial.Test.Application;

public abstract class BaseEndPointUnitTest<Domain, Dto> : BaseUnitTest
    where Domain : class
    where Dto : class
{
    #region ATRIBUTOS PRIVADOS

    /// <summary>
    /// Default seed count, so keys 1 through 10 are created unless a caller passes another count.
    /// </summary>
    private const int _quantidadeRegistrosDomain = 10;

    #endregion ATRIBUTOS PRIVADOS

    #region ATRIBUTOS

    private protected Mock<HttpRequest> MockRequest;
    private protected IServiceBase<Domain, Dto> Service;
    private protected UnitOfWork<Domain> UnitOfWorkTest;
    private protected IMapper MapperTest;
    private protected RepositoryBase<SqlServerContext, Domain> RepositoryTest;

    #endregion ATRIBUTOS

    #region INJECAO_DEPENDENCIAS

    /// <summary>
    /// Shared by the unit of work, the service and the repository in SeedRepository, so rows seeded
    /// there are visible to the service under test.
    /// </summary>
    private protected readonly SqlServerContext Context;

    #endregion INJECAO_DEPENDENCIAS

    #region METODOS ABSTRATOS

    [Fact(DisplayName = "Get todos registros")]
    private protected abstract void GetAllTest();
    [Fact(DisplayName = "Get registros por ID")]
    private protected abstract void GetTest();
    [Fact(DisplayName = "Add registro")]
    private protected abstract void AddTest();
    [Fact(DisplayName = "Alter registro por ID")]
    private protected abstract void AlterTest();
    [Fact(DisplayName = "Pacth registro por ID")]
    private protected abstract void PatchTest();

    #endregion METODOS ABSTRATOS

    public BaseEndPointUnitTest()
    {
        // The mapper comes from the same registrations the application loads, so Domain and Dto
        // are mapped with its real profiles.
        InfrastructureConfigureIoc.LoadIoc(Builder.Services, ConfigurationsTest);

        MapperTest = Builder.Services.BuildServiceProvider().GetService<IMapper>();

        var optionsBuilder = new DbContextOptionsBuilder<SqlServerContext>();

        // Every context built with this name, here and in ObterContext, uses the same in-memory
        // store, which is why seeding tolerates keys written by other test classes.
        optionsBuilder.UseInMemoryDatabase("InMemoryDb");

        Context = new SqlServerContext(optionsBuilder.Options);

        UnitOfWorkTest = new UnitOfWork<Domain>(Context);

        Service = new ServiceBase<Domain, Dto>(ConfigurationsTest, MapperTest, UnitOfWorkTest);

        MockRequest = new Mock<HttpRequest>();

        MockRequest.Setup(x => x.Headers.Authorization).Returns(RetornarChaveAcesso());
    }

    #region SeedRepository

    internal void SeedRepository(Domain domain, int quantidadeRegistros = _quantidadeRegistrosDomain, string nomeChaveTabelaPai = null)
    {
        RepositoryTest = new RepositoryBase<SqlServerContext, Domain>(Context);

        var properties  = domain.GetType().GetProperties();
        // The first property marked [Key]; its value drives the existence check below.
        PropertyInfo keyProperty = properties.Where(prop => prop.GetCustomAttributes(typeof(KeyAttribute), false).Any()).FirstOrDefault();

        Seeds(domain, quantidadeRegistros, nomeChaveTabelaPai).ForEach(x =>
        {

            int id = (int)keyProperty?.GetValue(x)!;

            // Rows already stored by an earlier seeding are skipped; with the default count, ids 1
            // to 10 are each checked once.
            if (RepositoryTest.Get(id).GetAwaiter().GetResult() is null)
            {
                try
                {
                    RepositoryTest.Add(x).GetAwaiter().GetResult();
                    RepositoryTest?.SaveChanges().GetAwaiter().GetResult();
                }
                catch (ArgumentException)
                {
                    // A chave já foi gravada por outra classe de teste no mesmo banco em memória
                }
            }

        });
    }

    internal void SeedRepository<T>(T domain, int quantidadeRegistros = _quantidadeRegistrosDomain, string nomeChaveTabelaPai = null) where T : class
    {
        // A new context on the same named store, with no existence check, so duplicates rely on
        // the swallowed ArgumentException.
        var repositorio = new RepositoryBase<SqlServerContext, T>(ObterContext());

        Seeds(domain, quantidadeRegistros, nomeChaveTabelaPai).ForEach(x =>
        {
            try
            {
                repositorio.Add(x).GetAwaiter().GetResult();
                repositorio?.SaveChanges().GetAwaiter().GetResult();
            }
            catch (ArgumentException)
            {
                // A chave já foi gravada por outra classe de teste no mesmo banco em memória
            }
        });
    }

    #endregion SeedRepository

    #region METODOS PRIVADOS

    /// <summary>
    /// domain is used only for its runtime properties; each entity is a new T from its
    /// parameterless constructor.
    /// </summary>
    private static List<T> Seeds<T>(T domain, int quantidadeRegistrosDomain, string nomeChaveTabelaPai) where T : class
    {
        var properties = domain.GetType().GetProperties();
        PropertyInfo keyProperty = properties.Where(prop => prop.GetCustomAttributes(typeof(KeyAttribute), false).Any()).FirstOrDefault();

        var entityList = new List<T>();

        for (int i = 0; i < quantidadeRegistrosDomain; i++)
        {

            T entity = Activator.CreateInstance(typeof(T)) as T;

            // For i from 0 the key gets i + 1, so three records get keys 1, 2 and 3; the key
            // property must accept an int.
            entity?.GetType().GetProperty(keyProperty.Name)?.SetValue(entity, i + 1);

            // A given parent key property gets the same number, so record n points at parent n.
            if (!String.IsNullOrEmpty(nomeChaveTabelaPai))
                entity?.GetType().GetProperty(nomeChaveTabelaPai)?.SetValue(entity, i + 1);

            entityList.Add(entity);

        }

        return entityList;
    }

    private SqlServerContext ObterContext()
    {

        var optionsBuilder = new DbContextOptionsBuilder<SqlServerContext>();

        optionsBuilder.UseInMemoryDatabase("InMemoryDb");

        return new SqlServerContext(optionsBuilder.Options);
    }

    private StringValues RetornarChaveAcesso()
    {
        // The claims use the in-memory store's name, and the token gets the Bearer prefix an
        // Authorization header carries.
        var claimsMandatorio = TokenJwt.GenerateClaimsMandatorys(ConfigurationsTest, "InMemoryDb");

        var chaveAcesso = TokenJwt.GenerateTokenJwt(ConfigurationsTest, claimsMandatorio);

        return new StringValues($"Bearer {chaveAcesso}");
    }

    #endregion METODOS PRIVADOS
}
