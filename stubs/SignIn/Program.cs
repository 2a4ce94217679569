// Stand-in for the sign-in service, which is outside this product and issues the API's bearer tokens.
// It prints a token made by the product's own TokenJwt from the Presentation appsettings.json,
// for the company and the user code given on the command line:
//   dotnet run --project stubs/SignIn -- <codigoEmpresa> <codigoUsuario>
using System;
using System.IO;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Infrastructure.IoC;
using Microsoft.Extensions.Configuration;

if (args.Length != 2)
{
    Console.Error.WriteLine("Uso: SignIn <codigoEmpresa> <codigoUsuario>");
    return 1;
}

var configuration = new ConfigurationBuilder()
    .AddJsonFile(Path.Combine(AppContext.BaseDirectory, AppSettingsService.ArquivoAppSettingsPath))
    .Build();

var claims = TokenJwt.GenerateClaimsMandatorys(configuration, args[0]);
claims.Add((configuration["Jwt:CustomClaims:CodigoUsuario"], args[1]));

Console.WriteLine(TokenJwt.GenerateTokenJwt(configuration, claims));
return 0;
