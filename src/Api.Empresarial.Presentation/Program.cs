/*
 * Starts the web API: it registers services through the infrastructure IoC loader, builds the app,
 * creates the SQL Server schema, and maps the routes of every endpoint definition class before
 * serving.
 */
using System;
using System.Linq;
using Api.Empresarial.Application.EndPointDefinition.Base;
using Api.Empresarial.Infrastructure.Context;
using Api.Empresarial.Infrastructure.IoC;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);

// Registration must come before Build, because the service collection is fixed once the app is
// built.
InfrastructureConfigureIoc.LoadIoc(builder.Services, builder.Configuration);

var app = builder.Build();

// Cria as tabelas que ainda não existem
using (var scope = app.Services.CreateScope())
{
    // A scope is created so the context is resolved and disposed within it rather than from the
    // root provider.
    scope.ServiceProvider.GetRequiredService<SqlServerContext>().Database.EnsureCreated();
}

// Rotas de cada classe de EndPoint
foreach (var endPoint in typeof(IEndPointDefinition).Assembly.ExportedTypes.Where(x => x.IsClass && !x.IsAbstract && typeof(IEndPointDefinition).IsAssignableFrom(x)))
{
    ((IEndPointDefinition)Activator.CreateInstance(endPoint)).DefinirEndPoints(app);
}

// Blocks until shutdown, so all routes must be mapped above.
app.Run();
