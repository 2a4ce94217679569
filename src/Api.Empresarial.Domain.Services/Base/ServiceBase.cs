/*
 * Maps DTOs to domain entities through AutoMapper and runs paged listing, lookup, insert, full and
 * partial update, delete and insert with a hand-assigned key against the unit-of-work repository.
 * Every public operation takes a notifications object, fills it with either the mapped result or
 * error messages, and returns that same object instead of throwing. When an exception is caught,
 * the repository is rolled back and disposed and the message is recorded. Writes first run
 * Validate.ValidateProperties and save only when it reports no error. A write counts as successful
 * when SaveChanges reports more than zero affected rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Core.Interface.Repository;
using Api.Empresarial.Domain.Core.Interface.Service.Base;
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Configuration;


namespace Api.Empresarial.Domain.Services.Base
{
    public class ServiceBase<Domain, Dto> : IServiceBase<Domain, Dto>
        where Domain : class
        where Dto : class

    {


        /// <summary>
        /// Internal rather than private, so derived services in the same assembly can read
        /// configuration (page size), the mapper and the repository directly.
        /// </summary>
        internal IConfiguration _configuration;
        internal IMapper _mapper;
        /// <summary>
        /// Only the three-argument constructor sets this, and every CRUD method reads
        /// _repository.Registros.
        /// </summary>
        internal IUnitOfWork<Domain> _repository;
        // Uma inclusão por vez em cada tabela: a chave do AddNoIdentity é lida e gravada sem que outra inclusão a tome
        private static readonly SemaphoreSlim _travaChave = new SemaphoreSlim(1, 1);
        #region Construtores
        /// <summary>
        /// Use this constructor for any service that calls the CRUD methods, because it is the only
        /// one that supplies the repository.
        /// </summary>
        public ServiceBase(
            IConfiguration configuration,
            IMapper mapper,
            IUnitOfWork<Domain> unitOfWork)
        {
            _configuration = configuration;
            _repository = unitOfWork;
            _mapper = mapper;
        }

        /// <summary>
        /// Leaves _repository null, so a service built this way must not call the CRUD or paging
        /// methods that go through _repository.Registros.
        /// </summary>
        public ServiceBase(
            IConfiguration configuration,
            IMapper mapper)
        {
            _configuration = configuration;
            _mapper = mapper;
        }
        #endregion

        #region Métodos CRUD do Repository
        /// <summary>
        /// Returns one page of every record. The page is put in the notifications only when it
        /// holds at least one item, so a page number past the end reports "no record found" rather
        /// than an empty list.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<PageResultsDomain<Dto>>> GetAll(NotificationHandleSingle<PageResultsDomain<Dto>> notifications, int currentPage)
        {

            try
            {
                // GetPaged gets a null predicate here, so the count and the page query are
                // unfiltered.
                var registrosPaginados = await GetPaged(_repository.Registros, currentPage);
                // Null-conditional count: a null Registros list compares as false and falls
                // through to the not-found message.
                if (registrosPaginados.Registros?.Count > 0)
                {
                    notifications.AddNotificationObjeto(registrosPaginados);
                    return notifications;
                }
                notifications.AddNotificationMessage(new Notification("Erro", "Nenhum registro encontrado."));
            }
            catch (Exception e)
            {
                // On failure the repository is rolled back and disposed before the message is
                // recorded. Unlike the other overloads, this one does not add the inner exception
                // message.
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
            }

            return notifications;

        }

        /// <summary>
        /// Same as the unfiltered GetAll, but the predicate is passed to both the count and the
        /// page query, so the page count reflects only matching rows.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<PageResultsDomain<Dto>>> GetAll(NotificationHandleSingle<PageResultsDomain<Dto>> notifications, Expression<Func<Domain, bool>> predicate, int paginaAtual)
        {
            try
            {
                var registrosPaginados = await GetPaged(_repository.Registros, paginaAtual, predicate);
                if (registrosPaginados.Registros?.Count > 0)
                {
                    notifications.AddNotificationObjeto(registrosPaginados);
                    return notifications;
                }
                notifications.AddNotificationMessage(new Notification("Erro", "Nenhum registro encontrado."));
            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                // The inner exception often carries the database error text, so it is added as a
                // second notification when present.
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }

        /// <summary>
        /// Returns the first entity that matches the predicate, mapped to the DTO. If several rows
        /// match, the rest are ignored.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<Dto>> Get(NotificationHandleSingle<Dto> notifications, Expression<Func<Domain, bool>> predicate)
        {
            try
            {
                var registro = await _repository.Registros.Get(predicate).FirstOrDefaultAsync();
                if (registro != null)
                {
                    notifications.AddNotificationObjeto(_mapper.Map<Dto>(registro));
                    return notifications;
                }
                notifications.AddNotificationMessage(new Notification("Erro", "Nenhum registro encontrado."));
            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }

        /// <summary>
        /// Looks up by the integer id through the repository's Get(id) and maps the hit to the DTO.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<Dto>> Get(NotificationHandleSingle<Dto> notifications, int id)
        {
            try
            {
                var registro = await _repository.Registros.Get(id);
                if (registro != null)
                {
                    notifications.AddNotificationObjeto(_mapper.Map<Dto>(registro));
                    return notifications;
                }
                notifications.AddNotificationMessage(new Notification("Erro", "Nenhum registro encontrado."));
            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }

        /// <summary>
        /// Inserts a new record from the DTO. Validation errors stop the insert before anything is
        /// added, and the caller sees them in the same notifications object.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<Dto>> Add(NotificationHandleSingle<Dto> notifications, Dto dto)
        {
            try
            {
                // Valida propriedades do DTO
                Validate.ValidateProperties(dto, ref notifications);
                // Se não houver erro(s) na validação segue com a adição da entidade ao banco
                if (!notifications.ContainError)
                {
                    // The DTO is mapped to a new domain entity and handed to the repository, which
                    // returns the entity entry used below.
                    var registro = await _repository.Registros.Add(_mapper.Map<Domain>(dto));
                    bool sucesso = false;

                    // Saving is attempted only when the entry holds an entity. Otherwise sucesso
                    // stays false and the generic add error is reported.
                    if (registro.Entity != null)
                    {
                        sucesso = await _repository.Registros.SaveChanges() > 0;
                    }

                    if (sucesso)
                    {
                        // The entity is mapped back from the saved entry, so values set during the
                        // save come back to the caller.
                        notifications.AddNotificationObjeto(_mapper.Map<Dto>(registro.Entity));
                    }
                    else
                    {
                        notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao adicionar novo registro."));
                    }
                }

            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }


            return notifications;

        }

        /// <summary>
        /// Replaces a record with the full DTO. The id is passed to validation and used to check
        /// that the record exists.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<Dto>> Alter(NotificationHandleSingle<Dto> notifications, int id, Dto dto)
        {
            try
            {
                // Valida propriedades do DTO
                Validate.ValidateProperties(dto, ref notifications, id);
                // Returns early so that no database read happens when the DTO is invalid.
                if (notifications.ContainError)
                {
                    return notifications;
                }

                // Obtém o registro atual sem rastreamento e atualiza as propriedades passadas no DTO
                var registroExistente = await _repository.Registros.GetNoTracking(id);
                // The untracked record serves only as an existence check. It is overwritten right
                // below by a fresh entity mapped from the DTO, so every property comes from the
                // DTO.
                if (registroExistente != null)
                {
                    // Mapeia o dto para a entidade
                    registroExistente = _mapper.Map<Domain>(dto);
                    var registroAtualizado = _repository.Registros.Alter(registroExistente);

                    // Se as propriedades foram atualizadas, salva as alterações no banco de dados
                    if (registroAtualizado.Entity != null)
                    {
                        if (await _repository.Registros.SaveChanges() > 0)
                        {
                            notifications.AddNotificationObjeto(_mapper.Map<Dto>(registroAtualizado.Entity));
                        }
                        else
                        {
                            notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao atualizar o registro existente."));
                        }

                    }
                    else
                    {
                        notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao atualizar o registro existente."));
                    }
                }
                else
                {
                    // A missing id produces this message and nothing is sent to the database.
                    notifications.AddNotificationMessage(new Notification("Erro", $"Não foi encontrado registros com o código: {id}"));
                }

            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }
        /// <summary>
        /// Loads the record by id, marks it deleted, saves, and returns the deleted entity mapped
        /// to the DTO.
        /// </summary>
        public virtual async Task<NotificationHandleSingle<Dto>> Delete(NotificationHandleSingle<Dto> notifications, int id)
        {
            try
            {
                //Verifica se o Id existe na tabela
                // Busca o registro na tabela com base no Id
                var registro = await _repository.Registros.Get(id);
                if (registro != null)
                {
                    //Caso exista o registro é deletado
                    var registroDeletado = _repository.Registros.Delete(registro);

                    //Salva no banco de dados
                    if (registroDeletado.Entity != null && await _repository.Registros.SaveChanges() > 0)
                    {
                        notifications.AddNotificationObjeto(_mapper.Map<Dto>(registroDeletado.Entity));
                    }
                    else
                    {
                        notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao deletar o registro existente."));
                    }
                }
                else
                {
                    notifications.AddNotificationMessage(new Notification("Erro", $"Nenhum registro encontrado com o código: {id}"));
                }

            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }
        /// <summary>
        /// Builds one page. The page size is read from configuration each call, and records skipped
        /// = (page - 1) * size. For example, page 3 with size 10 skips 20 rows. With 45 matching
        /// rows, the page count is ceil(45 / 10) = 5, and page 5 holds 5 items.
        /// </summary>
        public async Task<PageResultsDomain<Dto>> GetPaged(IRepositoryBase<Domain> context, int CurrentPage, Expression<Func<Domain, bool>> predicate = null)
        {
            // The setting must hold a positive integer. A missing value converts to 0, and the
            // decimal division for the page count then throws DivideByZeroException.
            var QuantidadePorPagina = Convert.ToInt32(_configuration["Connections:SizeMaxPageQuery"]);
            var skip = (CurrentPage - 1) * QuantidadePorPagina;
            var QuantidadeRegistros = await context.GetCount(predicate);
            // TamanhoPagina below is the number of items actually returned, not the configured
            // size, so it can be smaller on the last page.
            var registros = await context.GetPaged(skip, QuantidadePorPagina, predicate).ToListAsync();
            return new PageResultsDomain<Dto>
            {
                PaginaAtual = CurrentPage,
                QuantidadeRegistros = QuantidadeRegistros,
                QuantidadePaginas = Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(QuantidadeRegistros) / QuantidadePorPagina)),
                TamanhoPagina = registros.Count,
                Registros = _mapper.Map<List<Dto>>(registros),

            };
        }



        /// <summary>
        /// PATCH-style update. Only the name/value pairs in partialDto are applied onto the stored
        /// record, then the merged record is validated and checked against business rules before it
        /// is saved.
        /// </summary>
        public async Task<NotificationHandleSingle<Dto>> AlterPartial(NotificationHandleSingle<Dto> notifications, int id, PartialDto[] partialDto)
        {
            try
            {
                // Reading without tracking lets Merge modify this instance freely before Alter
                // attaches it for the update.
                var registroExistente = await _repository.Registros.GetNoTracking(id);
                if (registroExistente != null)
                {
                    //Faz a junção do registro do Banco com o DTO que está vindo do FrontEnd
                    (registroExistente, partialDto) = Merge(registroExistente, partialDto, notifications);
                    // Validation runs on the merged record mapped to the DTO, so unchanged stored
                    // values are validated together with the new ones.
                    var registroDto = _mapper.Map<Dto>(registroExistente);

                    //Valida o DTO
                    Validate.ValidateProperties(registroDto, ref notifications, null, partialDto);
                    if (notifications.ContainError)
                    {
                        //Caso haja algum erro retorna
                        return notifications;
                    }

                    // The overridable hook gets the merged DTO, HttpMethod.Patch and the id, so a
                    // derived service can reject the change before anything is saved.
                    var resultadoRegrasNegocio = await ValidarRegrasNegocioAsync(registroDto, notifications, HttpMethod.Patch, id);
                    if (resultadoRegrasNegocio.ContainError)
                    {
                        return notifications;
                    }

                    var registroAtualizado = _repository.Registros.Alter(registroExistente);

                    // Se as propriedades foram atualizadas, salva as alterações no banco de dados
                    if (registroAtualizado.Entity != null)
                    {
                        if (await _repository.Registros.SaveChanges() > 0)
                        {
                            notifications.AddNotificationObjeto(_mapper.Map<Dto>(registroAtualizado.Entity));
                        }
                        else
                        {
                            notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao atualizar o registro existente."));
                        }

                    }
                    else
                    {
                        notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao atualizar o registro existente."));
                    }
                }
                else
                {
                    notifications.AddNotificationMessage(new Notification("Erro", $"Não foi encontrado registros com o código: {id}"));
                }

            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }

            return notifications;
        }


        /// <summary>
        /// Copies each partial value onto the matching entity property and returns the entity
        /// together with the pairs that were applied. Input is sorted by name, and for each entry
        /// the entity's properties are scanned for a case-insensitive, trimmed name match. Entries
        /// with a null name or null value never match.
        /// </summary>
        private static Tuple<Domain, PartialDto[]> Merge(Domain registroDomain, PartialDto[] partialDto, NotificationHandleSingle<Dto> notifications)
        {
            var partialDtoList = new List<PartialDto>();
            foreach (var pDto in partialDto.OrderBy(x => x.NomePropriedade))
            {

                foreach (var details in registroDomain.GetType().GetProperties().OrderBy(x => x.Name))
                {
                    if (pDto.NomePropriedade?.ToLower().Trim() == details.Name.ToLower() && pDto.NomePropriedade != null && pDto.ValorPropriedade != null)
                    {
                        // Key properties are refused. The continue only moves to the next entity
                        // property, which cannot match the same name, so the entry is effectively
                        // skipped.
                        if (details.GetCustomAttribute<KeyAttribute>() != null)
                        {
                            notifications.AddNotificationMessage(new Notification("Merge", "Não é possível alterar a propriedade: " + pDto.NomePropriedade + ", pois é uma chave primária"));
                            continue;
                        }
                        // Only properties that also exist as writable DTO properties
                        // (case-insensitive) may be changed, so entity-only columns cannot be set
                        // through a patch.
                        if (!typeof(Dto).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                .Any(p => p.CanWrite && string.Equals(p.Name, details.Name, StringComparison.OrdinalIgnoreCase)))
                        {
                            notifications.AddNotificationMessage(new Notification("Merge", "Não é possível alterar a propriedade: " + pDto.NomePropriedade + ", pois não pertence ao DTO"));
                            break;
                        }
                        // A Nullable<T> property is unwrapped, so Validate.Parse receives T. For
                        // example, int? becomes int.
                        Type type = details?.PropertyType;
                        if (type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            type = Nullable.GetUnderlyingType(type);
                        }

                        var valor = Validate.Parse(type, pDto.ValorPropriedade);
                        // A null result from Validate.Parse means the value could not be converted
                        // to the property type, and the entry is reported below instead of
                        // applied.
                        if (valor != null)
                        {
                            // The applied pair is recorded with the entity's own property name and
                            // the parsed value as text, which normalises the caller's casing and
                            // format.
                            partialDtoList.Add(new PartialDto(details?.Name, valor.ToString()));
                            // The property is looked up again with IgnoreCase using the caller's
                            // name. If that lookup finds nothing, the loop stops without setting a
                            // value.
                            var prop = registroDomain.GetType().GetProperty(pDto.NomePropriedade, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                            if (prop == null) break;
                            prop.SetValue(registroDomain, valor);
                            break;
                        }
                        notifications.AddNotificationMessage(new Notification("Merge", "Não foi possível atualizar a propriedade " + pDto.NomePropriedade + " na classe " + registroDomain.GetType().Name));
                        break;

                    }
                }
            }

            // Any entry that was not applied makes the counts differ. Causes include an unknown
            // name, a null name or value, a key, a non-DTO property or a parse failure. For
            // example, three entries with one unknown name leave two applied and add this message.
            if (partialDtoList.Count != partialDto.Length)
            {
                notifications.AddNotificationMessage(new Notification("Merge", "Existem propriedades com nomes diferentes entre JSON e a classe " + registroDomain.GetType().Name + " ou chaves/valores nulos/inválidos no JSON"));
            }

            return new Tuple<Domain, PartialDto[]>(registroDomain, partialDtoList.ToArray());
        }
        /// <summary>
        /// Default business-rule hook: it returns the notifications unchanged. Derived services
        /// override it to add errors, and AlterPartial stops when ContainError becomes true.
        /// </summary>
        public virtual Task<NotificationHandleSingle<Dto>> ValidarRegrasNegocioAsync(Dto dto, NotificationHandleSingle<Dto> notifications, HttpMethod metodoHttp, int id)
        {
            return Task.Run(() => notifications);
        }

        #endregion


        /// <summary>
        /// Inserts a record whose integer key is set by hand to the current largest key plus one,
        /// for tables without a database-generated key.
        /// </summary>
        public async Task<NotificationHandleSingle<Dto>> AddNoIdentity(NotificationHandleSingle<Dto> notifications, Dto dto)
        {
            // The semaphore is static, so one instance exists per closed ServiceBase<Domain, Dto>
            // type within this process. This keeps two inserts from reading the same largest key
            // and assigning it twice.
            await _travaChave.WaitAsync();
            try
            {
                // Valida propriedades do DTO
                Validate.ValidateProperties(dto, ref notifications);
                // Se não houver erro(s) na validação segue com a adição da entidade ao banco
                if (!notifications.ContainError)
                {
                    var registro = await _repository.Registros.Add(_mapper.Map<Domain>(dto));

                    // Obtém a maior chave da tabela: depois de uma exclusão a quantidade de registros já é uma chave usada
                    var chave = typeof(Domain).GetProperties().FirstOrDefault(prop => prop.GetCustomAttributes(typeof(KeyAttribute), false).Any());
                    // The key column is found by its [Key] attribute and read through EF.Property.
                    // Casting to int? makes an empty table give null and then 0, so the first key
                    // is 1. If the table's largest key is 7, the new key is 8. Without a [Key]
                    // property the result is 0.
                    int lastId = chave == null ? 0 : await _repository.Registros.Get(x => true).MaxAsync(x => (int?)EF.Property<int>(x, chave.Name)) ?? 0;

                    // Atualizar a chave primária manualmente
                    registro = UpdatePrimaryKeyManually(registro, lastId);

                    // From here on, the flow matches Add: save only when the entry holds an
                    // entity, and report success only when rows were affected.
                    bool sucesso = false;

                    if (registro.Entity != null)
                    {
                        sucesso = await _repository.Registros.SaveChanges() > 0;
                    }

                    if (sucesso)
                    {
                        notifications.AddNotificationObjeto(_mapper.Map<Dto>(registro.Entity));
                    }
                    else
                    {
                        notifications.AddNotificationMessage(new Notification("Erro", "Houve algum erro ao adicionar novo registro."));
                    }
                }
            }
            catch (Exception e)
            {
                _repository.Registros.RollBack();
                _repository.Registros.Dispose();
                notifications.AddNotificationMessage(new Notification("Erro", e.Message));
                if (!string.IsNullOrEmpty(e.InnerException?.Message))
                {
                    notifications.AddNotificationMessage(new Notification("InnerException", e.InnerException?.Message));
                }
            }
            finally
            {
                // Released in finally, so a validation failure or an exception still frees the
                // lock for the next insert.
                _travaChave.Release();
            }
            return notifications;
        }

        /// <summary>
        /// Sets the first [Key]-attributed property of the tracked entity to lastId + 1. With no
        /// such property the entity is left unchanged. The same entry object is returned.
        /// </summary>
        public static EntityEntry<Domain> UpdatePrimaryKeyManually(EntityEntry<Domain> registro, int lastId)
        {
            // The attribute is looked up on the entity's runtime type, without inherited
            // attributes (the false argument).
            var primaryKeyProperty = registro.Entity.GetType().GetProperties()
                .Where(prop => prop.GetCustomAttributes(typeof(KeyAttribute), false).Any())
                .FirstOrDefault();

            if (primaryKeyProperty != null)
            {
                registro.Entity.GetType().GetProperty(primaryKeyProperty.Name)?.SetValue(registro.Entity, lastId + 1);
            }

            return registro;
        }
    }
}
