/*
 * Static helpers shared by the services. ValidateProperties checks a DTO's DataAnnotations through
 * reflection and turns each failure into a notification. It can first force the DTO's key to an
 * id, and can limit the check to the properties a PATCH sent. Parse turns text into a typed value
 * or null. FillEntityUser uses Parse to copy a token claim, whose type name comes from
 * configuration, into the DTO property of the same name. ValidateEmail returns the address or an
 * empty string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Domain.Business.Enumeradores;
using Microsoft.Extensions.Configuration;

namespace Api.Empresarial.Domain.Business.ValidateData
{
    public static class Validate
    {
        #region Validação de propriedades
        /// <summary>
        /// Failures are only appended as messages and the status code is left alone. The key is set
        /// before validation, so the key's attributes see the route id.
        /// </summary>
        public static void ValidateProperties<T>(T dto, ref NotificationHandleSingle<T> notifications, int? id = null, PartialDto[] partialDto = null)
        {
            var propriedades = dto.GetType().GetProperties();

            // Com o id informado, a chave do DTO passa a ser a do registro alterado
            if (id != null)
            {
                propriedades.FirstOrDefault(x => x.GetCustomAttribute<KeyAttribute>() != null)?.SetValue(dto, id);
            }

            // No PATCH só são validadas as propriedades enviadas
            var resultados = new List<ValidationResult>();
            foreach (var propriedade in propriedades.Where(x => partialDto == null || partialDto.Any(p => p.NomePropriedade == x.Name)))
            {
                // Each property gets its own context and only its own attributes run. All results
                // collect in one list. Class-level rules are not checked here.
                Validator.TryValidateProperty(propriedade.GetValue(dto), new ValidationContext(dto) { MemberName = propriedade.Name }, resultados);
            }

            foreach (var resultado in resultados)
            {
                notifications.AddNotificationMessage(new Notification("ValidateProperties", resultado.ErrorMessage));
            }
        }
        #endregion

        #region Conversão de valores
        /// <summary>
        /// Returns a boxed value of the given type. It returns null when the text does not parse or
        /// the type is not handled. Nullable types must be unwrapped first.
        /// </summary>
        public static object Parse(Type type, string valor)
        {
            if (type == typeof(int))
                return int.TryParse(valor, out var inteiro) ? inteiro : null;
            if (type == typeof(decimal))
                return decimal.TryParse(valor, NumberStyles.Number, CultureInfo.InvariantCulture, out var numero) ? numero : null;
            if (type == typeof(string))
                return valor;
            if (type == typeof(DateTime))
                return DateTime.TryParseExact(valor, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) ? data : null;
            if (type == typeof(bool))
                return bool.TryParse(valor, out var booleano) ? booleano : null;
            if (type == typeof(TimeSpan))
                return TimeSpan.TryParse(valor, CultureInfo.InvariantCulture, out var hora) ? hora : null;
            if (type == typeof(SituacaoTributaria))
                return valor?.Length == 1 && Enum.IsDefined(type, (int)valor[0]) ? Enum.ToObject(type, valor[0]) : null;
            if (type.IsEnum)
                return int.TryParse(valor, out var codigo) && Enum.IsDefined(type, codigo) ? Enum.ToObject(type, codigo) : null;

            return null;
        }
        #endregion

        #region Validação de email
        public static string ValidateEmail(string email)
        {
            return Regex.IsMatch(email ?? "", @"^[\w.+-]+@[\w-]+(\.[\w-]+)+$") ? email : "";
        }
        #endregion

        #region Usuário do token
        public static void FillEntityUser(object dto, List<Claim> claims, IConfiguration configuration)
        {
            var nomeClaim = configuration["Jwt:CustomClaims:CodigoUsuario"];
            var propriedade = dto.GetType().GetProperty(nomeClaim ?? "");
            var claim = claims?.FirstOrDefault(x => x.Type == nomeClaim);
            if (propriedade == null || claim == null)
            {
                return;
            }

            // An int? property is parsed as int, since Parse knows only underlying types.
            var type = Nullable.GetUnderlyingType(propriedade.PropertyType) ?? propriedade.PropertyType;
            propriedade.SetValue(dto, Parse(type, claim.Value));
        }
        #endregion
    }
}
