/*
 * Registers mapping, data access and services for dependency injection by scanning the public,
 * concrete, non-generic classes of IDomain's assembly. Units of work and the context are both
 * scoped. Every unit of work resolved in one scope therefore shares a single context, and a save
 * through any of them commits all of their pending changes.
 */
using System.Linq;
using Api.Empresarial.Application.Dto.Interfaces;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Interfaces;
using Api.Empresarial.Infrastructure.Context;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Api.Empresarial.Infrastructure.IoC
{
    public static class InfrastructureConfigureIoc
    {
        public static void LoadIoc(IServiceCollection services, IConfiguration configuration)
        {
            var tipos = typeof(IDomain).Assembly.ExportedTypes.Where(x => x.IsClass && !x.IsAbstract && !x.IsGenericType).ToList();

            #region Mapper
            // Cada XDomain com o seu XDto, nos dois sentidos
            var dtos = tipos.Where(x => typeof(IDto).IsAssignableFrom(x)).ToList();
            services.AddAutoMapper(cfg =>
            {
                foreach (var domain in tipos.Where(x => typeof(IDomain).IsAssignableFrom(x)))
                {
                    // EmpresaDomain pairs with EmpresaDto. If no Dto has that name, First throws
                    // when AutoMapper builds this configuration.
                    cfg.CreateMap(domain, dtos.First(x => x.Name == domain.Name.Replace("Domain", "Dto"))).ReverseMap();
                }
            });
            #endregion

            #region Banco de dados
            // Connections:InMemoryDatabase só é definido onde não há SQL Server (stand-in do EF Core InMemory)
            var bancoEmMemoria = configuration["Connections:InMemoryDatabase"];
            services.AddDbContext<SqlServerContext>(options =>
            {
                // A null or empty value selects SQL Server with the SqlServer connection string.
                if (string.IsNullOrEmpty(bancoEmMemoria))
                    options.UseSqlServer(configuration.GetConnectionString("SqlServer"));
                else
                    options.UseInMemoryDatabase(bancoEmMemoria);
            });
            services.AddScoped(typeof(IUnitOfWork<>), typeof(UnitOfWork<>));
            #endregion

            #region Services
            foreach (var service in tipos.Where(x => x.Name.StartsWith("Service")))
            {
                // Only non-generic interfaces are registered, inherited ones included, and each
                // resolves to the class once per scope.
                foreach (var interfaceService in service.GetInterfaces().Where(x => !x.IsGenericType))
                {
                    services.AddScoped(interfaceService, service);
                }
            }
            #endregion
        }
    }
}
