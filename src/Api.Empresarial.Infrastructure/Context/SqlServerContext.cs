/*
 * EF Core context whose model is built by reflection at model creation. Every public class
 * implementing IDomain in that interface's assembly becomes an entity, with its key taken from the
 * [Key] attribute. Adding such a class therefore adds it to the model with no change here.
 */
using System.Linq;
using Api.Empresarial.Domain.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Api.Empresarial.Infrastructure.Context
{
    public class SqlServerContext : DbContext
    {
        public SqlServerContext(DbContextOptions<SqlServerContext> options) : base(options)
        {
        }

        // Uma tabela para cada classe Domain
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            foreach (var domain in typeof(IDomain).Assembly.ExportedTypes.Where(x => x.IsClass && typeof(IDomain).IsAssignableFrom(x)))
            {
                modelBuilder.Entity(domain);
            }
        }
    }
}
