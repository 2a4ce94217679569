/*
 * Issues and checks HMAC-SHA256 signed JWTs, reading issuer, audience, lifetime and signing key
 * from the Jwt configuration section. GenerateClaimsMandatorys builds the company-code claim list
 * that GenerateTokenJwt signs. ValidateToken never throws: it returns the token's claims as
 * Results, or a 401 notification when validation fails, and EndPointBase.Executar calls it before
 * every endpoint action.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Text;
using Api.Empresarial.SharedLibraryClasses.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace Api.Empresarial.Domain.Business.ValidateData
{
    public static class TokenJwt
    {
        #region Geração
        /// <summary>
        /// Signs the given claims with the configured issuer and audience; for example, a
        /// Jwt:ExpirationMinutes of 30 sets the expiry 30 minutes after the current UTC time.
        /// </summary>
        public static string GenerateTokenJwt(IConfiguration configuration, List<(string, string)> claims)
        {
            var token = new JwtSecurityToken(
                configuration["Jwt:Issuer"],
                configuration["Jwt:Audience"],
                claims.Select(x => new Claim(x.Item1, x.Item2)),
                expires: DateTime.UtcNow.AddMinutes(Convert.ToDouble(configuration["Jwt:ExpirationMinutes"])),
                signingCredentials: new SigningCredentials(ChaveAssinatura(configuration), SecurityAlgorithms.HmacSha256));

            return new JwtSecurityTokenHandler().WriteToken(token);
        }

        /// <summary>
        /// Returns a single claim whose type is the name configured at
        /// Jwt:CustomClaims:CodigoEmpresa and whose value is the given company code.
        /// </summary>
        public static List<(string, string)> GenerateClaimsMandatorys(IConfiguration configuration, string codigoEmpresa)
        {
            return new List<(string, string)>
            {
                (configuration["Jwt:CustomClaims:CodigoEmpresa"], codigoEmpresa)
            };
        }
        #endregion

        #region Validação
        public static NotificationHandleSingle<IEnumerable<Claim>> ValidateToken(IConfiguration configuration, string authorization)
        {
            var notifications = new NotificationHandleSingle<IEnumerable<Claim>>();
            try
            {
                // A ClockSkew of zero rejects the token the moment its expiry passes, with no
                // grace period.
                var parametros = new TokenValidationParameters
                {
                    ValidIssuer = configuration["Jwt:Issuer"],
                    ValidAudience = configuration["Jwt:Audience"],
                    IssuerSigningKey = ChaveAssinatura(configuration),
                    ClockSkew = TimeSpan.Zero
                };
                // Strips a leading "Bearer " prefix; any other value, including null, is passed on
                // unchanged, and a failure from it lands in the catch.
                var token = authorization?.StartsWith("Bearer ") == true ? authorization["Bearer ".Length..] : authorization;
                var principal = new JwtSecurityTokenHandler().ValidateToken(token, parametros, out _);
                notifications.AddNotificationObjeto(principal.Claims);
            }
            catch (Exception e)
            {
                // Any exception, such as a bad signature, expired token or missing key, becomes a
                // 401 with the exception message under the key "Token", and Results is left null.
                notifications.DefinitionStatusCode((int)CustomStatusCode.Unauthorized);
                notifications.AddNotificationMessage(new Notification("Token", e.Message));
            }

            return notifications;
        }
        #endregion

        /// <summary>
        /// Issuing and validation both build the key here from the UTF-8 bytes of Jwt:Key, so both
        /// sides must read the same configuration value.
        /// </summary>
        private static SymmetricSecurityKey ChaveAssinatura(IConfiguration configuration)
        {
            return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(configuration["Jwt:Key"]));
        }
    }
}
