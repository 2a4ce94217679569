/*
 * xUnit tests for the Validate helpers: email checks, typed parsing from strings, required-field
 * validation, filling the logged-in user's code from JWT claims, and one-to-one correspondence
 * between Domain and Dto classes. Several tests use reflection to instantiate every exported class
 * implementing IDto or IDomain. Adding such a class therefore brings it under test, and it must
 * have a public parameterless constructor. ConfigurationsTest, from BaseUnitTest, supplies the JWT
 * settings and the configured claim names.
 */
using Api.Empresarial.Application.Dto.Interfaces;
using Api.Empresarial.Domain.Business.Enumeradores;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Interfaces;
using System.Reflection;
using System.Security.Claims;
using Xunit;

namespace Api.Empresarial.Test.Application.Domain.Business.ValidateData
{
    public class ValidateTeste : BaseUnitTest
    {
        [Fact(DisplayName = "Validar email válido")]
        public void ValidarEmailValido()
        {
            var email = "usuario.api@empresa.example";

            // A valid address comes back unchanged, so the test compares the result with its
            // input.
            var res = Validate.ValidateEmail(email);

            Assert.Equal(email, res);
        }

        [Fact(DisplayName = "Validar email válido com caracteres especias")]
        public void ValidarEmailCaracteresEspeciais()
        {
            var email = "usuario_1.api@empresa.example";

            var res = Validate.ValidateEmail(email);

            Assert.Equal(email, res);
        }

        [Fact(DisplayName = "Validar email inválido")]
        public void ValidarEmailInvalido()
        {

            var email = "usuario.api.empresa.example";

            // This input has no at sign, and the expected result is an empty string rather than
            // null or an exception.
            var res = Validate.ValidateEmail(email);

            Assert.Empty(res);
        }

        [Fact(DisplayName = "Validar email vazio")]
        public void ValidarEmailVazio()
        {
            // Empty input takes the same path as an invalid address and yields an empty result.
            var email = Validate.ValidateEmail(string.Empty);

            Assert.Empty(email);
        }

        [Fact(DisplayName = "Validar campos obrigatórios de todas classes Dto")]
        public void ValidarCamposObrigatoriosTodasClassesDto()
        {
            var allDtoClasses = RetornarTodasClassesDto<IDto>();

            var listaErros = new List<string>();


            foreach (var item in allDtoClasses)
            {
                // A fresh handler for each Dto keeps errors from one class out of the next. It is
                // passed by ref, so ValidateProperties may replace it.
                var notify = new NotificationHandleSingle<IDto>();

                var dtoPropriedadesRequeridas =
                    DefinirValorPropriedadesRequeridas<IDto>(item);

                Validate.ValidateProperties(
                    dtoPropriedadesRequeridas, ref notify);

                if (notify.ContainError)
                {
                    // Only the first message of each failing Dto is recorded, so the failure text
                    // names each class once.
                    listaErros.Add(notify.Notifications.First().Message);
                }
            }

            // All failures are gathered before asserting, so a single run lists every failing Dto,
            // one per line.
            Assert.False(listaErros.Count > 0,
                string.Join(Environment.NewLine, listaErros));
        }
        
        [Fact(DisplayName = "Validar métodos que preenche informações do usuario que fez login")]
        public void ValidarFillEntityUser()
        {
            var allObjDto = RetornarTodasClassesDto<IDto>();

            foreach (var objDto in allObjDto)
            {
                var entidadePreenchida = DefinirValorPropriedadesRequeridas<IDto>(objDto);

                var claims = new List<(string type, string value)>()
                {
                    new ("CodigoUsuario"
                    , "21706"),

                    new ("DescricaoEmpresa"
                    , "PE_ANALISE_TESTES"),

                    new ("CodigoEmpresa"
                    , "123"),
                };

                // The token carries the three claims above. Validating it with the Bearer prefix
                // yields the custom claims that are handed to FillEntityUser.
                var token = TokenJwt.GenerateTokenJwt(ConfigurationsTest, claims);

                var customClaims = TokenJwt.ValidateToken(ConfigurationsTest,
                    $"Bearer {token}").Results?.ToList();

                if (entidadePreenchida is not null)
                {
                    Validate.FillEntityUser(entidadePreenchida,
                    customClaims, ConfigurationsTest);
                }


                // Selects the properties whose name equals the configured CodigoUsuario claim
                // name. A Dto without such a property runs the loop below zero times and passes.
                var propriedadesCodigoUsuario = entidadePreenchida?
                .GetType().GetProperties()
                .Where(x => x.Name == ConfigurationsTest["Jwt:CustomClaims:CodigoUsuario"])
                .ToList();


                foreach (var item in propriedadesCodigoUsuario!)
                {
                    dynamic? value = entidadePreenchida?.GetType()
                    .GetProperty(item.Name)?.GetValue(entidadePreenchida);

                    // The claim was sent as the string 21706, so the test expects FillEntityUser
                    // to store it as a number.
                    Assert.True(value == 21706);
                }
            }
        }

        [Fact(DisplayName = "Validar método de parse com tipo inteiro")]
        public void ValidarParseInt()
        {
            var valueExpected = 1;

            // Parse returns object and Assert.Equal compares boxed values, so the result must be
            // exactly an int; a long 1 would fail.
            var res = Validate.Parse(typeof(int), "1");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo decimal")]
        public void ValidarParseDecimal()
        {
            var valueExpected = 1.1M;

            var res = Validate.Parse(typeof(decimal), "1.1");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo string")]
        public void ValidarParseString()
        {
            var valueExpected = "testeString";

            var res = Validate.Parse(typeof(string), "testeString");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo DateTime")]
        public void ValidarParseDatetime()
        {
            var valueExpected = new DateTime(2022, 09, 30);

            // The expected date shows that Parse reads the string day first: 30/09/2022 is 30
            // September 2022.
            var res = Validate.Parse(typeof(DateTime), "30/09/2022");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo bool")]
        public void ValidarParseBool()
        {
            var valueExpected = true;

            var res = Validate.Parse(typeof(bool), "True");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo StatusLancamento")]
        public void ValidarParseStatusLancamento()
        {
            var valueExpected = StatusLancamento.Conciliado;

            // The input is the enum's numeric value as text, so the test holds whatever number
            // Conciliado is given.
            var res = Validate.Parse(typeof(StatusLancamento), 
                $"{(int)StatusLancamento.Conciliado}");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo TipoOperacao")]
        public void ValidarParseTipoOperacao()
        {
            var valueExpected = TipoOperacao.Credito;

            var res = Validate.Parse(typeof(TipoOperacao),
                $"{(int)TipoOperacao.Credito}");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo SituacaoTributaria")]
        public void ValidarParseSituacaoTributaria()
        {
            var valueExpected = SituacaoTributaria.Trusted;

            // This enum is written as a single character from its underlying value, unlike the
            // numeric strings used for the other enums.
            var res = Validate.Parse(typeof(SituacaoTributaria), 
                $"{(char)SituacaoTributaria.Trusted}");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo StatusNfse")]
        public void ValidarParseStatusNfse()
        {
            var valueExpected = StatusNfse.Autorized;

            var res = Validate.Parse(typeof(StatusNfse), 
                $"{(int)StatusNfse.Autorized}");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo int e valor inválido")]
        public void ValidarParseIntErrado()
        {
            // A string with a non-digit is not an int, and Parse reports that with null instead of
            // throwing.
            var res = Validate.Parse(typeof(int), "12A");

            Assert.Null(res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo TimeSpan")]
        public void ValidarParseTipoTimeSpan()
        {
            var valueExpected = new TimeSpan(12,58,00);

            var res = Validate.Parse(typeof(TimeSpan), "12:58:00");

            Assert.Equal(valueExpected, res);
        }

        [Fact(DisplayName = "Validar método de parse com tipo desconhecido")]
        public void ValidarParseTipoDesconhecido()
        {
            // TimeOnly is outside the types Parse handles, so the same text that parses as a
            // TimeSpan gives null here.
            var res = Validate.Parse(typeof(TimeOnly), "12:58:00");

            Assert.Null(res);
        }

        [Fact(DisplayName = "Validar integridade Domain's Dto's")]
        public void ValidarIntegridadeDomainsDtos()
        {
            // Primeiro pegar todas as classes Dto

            var allDtoClasses = RetornarTodasClassesDto<IDto>();

            // Pegar todas as classes domains

            var allDomainClasses = RetornarTodasClassesDomain<IDomain>();

            foreach (var domain in allDomainClasses)
            {
                // Pegar todas as propriedades de ambas as classes
                // Comparar se são iguais

                // Classe de entrada

                var classDtoEntrada =
                    allDtoClasses.Where(x => x?.GetType().Name.Replace("Dto", "") == domain?.GetType().Name.Replace("Domain", "")).FirstOrDefault();

                var listaPropriedadesDomain = domain?.GetType().GetProperties().OrderBy(x => x.Name);
                // A Domain without a matching Dto leaves this null. The ! only silences the
                // compiler, so the checks below then throw a NullReferenceException instead of
                // failing an assertion.
                var listaPropriedadesDto =
                    classDtoEntrada?.GetType().GetProperties().OrderBy(x => x.Name);

                // hasProp checks only that each Domain property exists on the Dto. The count
                // comparison then catches any extra Dto properties.
                var hasProp = listaPropriedadesDomain!.All(x =>
                listaPropriedadesDto!.Select(b => b.Name.ToString()).Contains(x.Name));

                var countPropertiesIsEquals =
                    listaPropriedadesDomain!.Count() == listaPropriedadesDto!.Count();

                var anyPropertyDomainWithUnderscore =
                    listaPropriedadesDomain!.Any(x => x.Name.Contains('_'));

                var anyPropertyDtoWithUnderscore =
                    listaPropriedadesDto.Any(x => x.Name.Contains('_'));

                Assert.True(hasProp, $@"{domain.GetType().Name} -> {classDtoEntrada!.GetType().Name}");

                Assert.True(countPropertiesIsEquals, $@"{domain.GetType().Name} -> {classDtoEntrada.GetType().Name}");

                Assert.False(anyPropertyDomainWithUnderscore, $@"Nome Inválido da propriedade na classe {domain.GetType().Name}");

                Assert.False(anyPropertyDtoWithUnderscore, $@"Nome Inválido da propriedade na classe {classDtoEntrada.GetType().Name}");
            }

            // The loop only finds a Dto for each Domain; this count comparison catches Dto classes
            // that have no Domain.
            Assert.True((allDomainClasses).Count == allDtoClasses.Count,
                $@"Quantidade de Domain's diferente da quantidade de Dto's");
        }

        private List<object> RetornarTodasClassesDto<T>() where T : IDto
        {
            // GetInterface matches by name, so any interface called IDto counts. CreateInstance
            // needs a public parameterless constructor and throws otherwise; T only selects which
            // assembly is scanned.
            return typeof(T).Assembly.ExportedTypes.Where(x =>
                x.IsClass && x.GetInterface("IDto")?.Name == "IDto" ).Select(Activator.CreateInstance).ToList();
        }

        private List<object> RetornarTodasClassesDomain<T>() where T : IDomain
        {
            // The same scan for IDomain. The instances are used only for their type and property
            // list.
            return typeof(T).Assembly.ExportedTypes.Where(x =>
                x.IsClass && x.GetInterface("IDomain")?.Name == "IDomain").Select(Activator.CreateInstance).ToList();
        }




    }
}
