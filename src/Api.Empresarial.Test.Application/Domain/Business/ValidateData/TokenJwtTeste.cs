/*
 * Round-trip tests for TokenJwt: tokens built from claim pairs or from generated mandatory claims
 * are prefixed with "Bearer ", as a header carries them, and validated with the same
 * configuration.
 */
namespace Api.Empresarial.Test.Application.Domain.Business.ValidateData;

public sealed class TokenJwtTeste : BaseUnitTest
{
    [Fact(DisplayName = "Gerar Token")]

    public void GerarToken()
    {
        var claims = new List<(string, string)> {
            new ("CodigoUsuario", "21706"),
            new ("DescricaoEmpresa","PE_ANALISE_TESTES"),
        };

        var jwt = TokenJwt.GenerateTokenJwt(ConfigurationsTest, claims);

        // The claim type comes from Jwt:CustomClaims:CodigoUsuario, so the input name need not
        // match the token's claim type; First throws if no such claim exists.
        var claimCodigoUsuario = TokenJwt.ValidateToken(ConfigurationsTest, $"Bearer {jwt}").Results?.ToList()?.First(x => x.Type == ConfigurationsTest.GetSection("Jwt:CustomClaims:CodigoUsuario").Value);

        // Only values are compared: the test passes when the read value equals any input pair's
        // value.
        Assert.Contains(claims, x => x.Item2 == claimCodigoUsuario?.Value);
    }

    [Fact(DisplayName = "Validar Token")]
    public void ValidarToken()
    {
        var claims = new List<(string, string)> {
            new ("CodigoUsuario", "21706"),
            new ("DescricaoEmpresa","PE_ANALISE_TESTES"),
            new ("CodigoEmpresa", "123"),
        };

        var jwt = $"Bearer {TokenJwt.GenerateTokenJwt(ConfigurationsTest, claims)}";

        var validateJwt = TokenJwt.ValidateToken(ConfigurationsTest, jwt);

        Assert.False(validateJwt.ContainError);
    }
    [Fact(DisplayName = "Gerador Claims")]
    public void ValidarGeradorClaims()
    {
        var claims = TokenJwt.GenerateClaimsMandatorys(ConfigurationsTest, "123");

        var jwt = $"Bearer {TokenJwt.GenerateTokenJwt(ConfigurationsTest, claims)}";

        var validateJwt = TokenJwt.ValidateToken(ConfigurationsTest, jwt);

        Assert.False(validateJwt.ContainError);
    }
}
