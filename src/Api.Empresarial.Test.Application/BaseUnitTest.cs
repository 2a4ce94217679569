/*
 * Prepares test configuration: a WebApplicationBuilder is rooted at the presentation project's
 * folder, so that project's settings file plus environment variables become ConfigurationsTest. It
 * also fills [Required] properties of any object with fixed sample values, so entities and DTOs
 * pass validation.
 */
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Api.Empresarial.Test.Application;

public abstract class BaseUnitTest
{
    /// <summary>
    /// Referencia base para Lançamentos de teste
    /// </summary>
    internal readonly IConfiguration ConfigurationsTest;
    /// <summary>
    /// Derived test classes register the application's services into its Services collection.
    /// </summary>
    internal readonly WebApplicationBuilder Builder;

    public BaseUnitTest()
    {
        Builder = CreateBuilder();

        // Optional and reloaded on change; with the content root at the presentation folder, a
        // relative settings path resolves there.
        Builder.Configuration.AddJsonFile(AppSettingsService.ArquivoAppSettingsPath, true, true);
        Builder.Configuration.AddEnvironmentVariables();

        ConfigurationsTest = Builder.Configuration;
    }

    private static WebApplicationBuilder CreateBuilder()
    {
        var options = GenerateWebApplicationOptions();

        return WebApplication.CreateBuilder(options);
    }

    private static WebApplicationOptions GenerateWebApplicationOptions()
    {
        var caminho = ReturnPathPresentation();

        return new WebApplicationOptions { ContentRootPath = caminho };
    }

    private static string? ReturnPathPresentation()
    {
        // Four Parent steps from a run directory such as src/<test
        // project>/bin/<configuration>/<framework> reach src; an empty string is used if the tree
        // is shallower.
        var caminho = Directory.GetParent(Environment.CurrentDirectory)?.Parent?.Parent?.Parent?.FullName ?? "";

        // First throws when no folder name there contains the presentation project name.
        return Directory.GetDirectories(caminho).First(x => x.Contains("Api.Empresarial.Presentation"));
    }

    /// <summary>
    /// The cast to object binds the call to the object overload; passing objeto as T would select
    /// this overload again.
    /// </summary>
    internal static T DefinirValorPropriedadesRequeridas<T>(T objeto) where T : class => DefinirValorPropriedadesRequeridas<T>((object?)objeto);

    internal static T DefinirValorPropriedadesRequeridas<T>(object? objeto) where T : class
    {
        // Key properties are excluded so keys assigned during seeding stay untouched.
        var propriedadesRequeridas = objeto?.GetType().GetProperties().Where(prop => prop.GetCustomAttributes(typeof(RequiredAttribute), false).Any() && !prop.GetCustomAttributes(typeof(KeyAttribute), false).Any()).ToList();

        foreach (var propriedade in propriedadesRequeridas!)
        {
            var propriedadeEspecifica = objeto?.GetType().GetProperty(propriedade.Name);

            var valor = propriedadeEspecifica?.GetValue(objeto);

            var tipo = propriedadeEspecifica?.PropertyType;

            // Verifica se a propriedade é de um tipo anulável
            if (tipo != null && tipo.IsGenericType && tipo.GetGenericTypeDefinition() == typeof(Nullable<>))

                tipo = Nullable.GetUnderlyingType(tipo);

            // After unwrapping, an int? property counts as int and gets 1; a type not in this
            // chain keeps its current value.
            if (tipo == typeof(int))
                propriedadeEspecifica?.SetValue(objeto, 1);
            else if (tipo == typeof(decimal))
                propriedadeEspecifica?.SetValue(objeto, 1.0M);
            else if (tipo == typeof(string))
                propriedadeEspecifica?.SetValue(objeto, "A");
            else if (tipo == typeof(DateTime))
                propriedadeEspecifica?.SetValue(objeto, DateTime.Now);
            else if (tipo == typeof(bool))
                propriedadeEspecifica?.SetValue(objeto, true);
            else if (tipo == typeof(byte))
                propriedadeEspecifica?.SetValue(objeto, (byte)0);
            else if (tipo == typeof(StatusLancamento))
                propriedadeEspecifica?.SetValue(objeto, StatusLancamento.Inativo);
            else if (tipo == typeof(SituacaoTributaria))
                propriedadeEspecifica?.SetValue(objeto, SituacaoTributaria.NaoTributada);
            else if (tipo == typeof(StatusNfse))
                propriedadeEspecifica?.SetValue(objeto, StatusNfse.Gerada);
            else if (tipo == typeof(TipoOperacao))
                propriedadeEspecifica?.SetValue(objeto, TipoOperacao.Interna);

        }

        // The cast throws InvalidCastException when the object is not a T.
        return (T)objeto!;
    }

}
