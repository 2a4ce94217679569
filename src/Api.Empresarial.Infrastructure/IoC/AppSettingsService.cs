/*
 * Because this is a const, its value is compiled into each place that uses it.
 */
namespace Api.Empresarial.Infrastructure.IoC
{
    public static class AppSettingsService
    {
        public const string ArquivoAppSettingsPath = "appsettings.json";
    }
}
