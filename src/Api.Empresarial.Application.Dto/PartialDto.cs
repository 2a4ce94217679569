/*
 * Names one property and its new value as text; an array of these is the PATCH body passed to
 * AlterPartial.
 */
namespace Api.Empresarial.Application.Dto
{
    public class PartialDto
    {
        public PartialDto(string nomePropriedade, string valorPropriedade)
        {
            NomePropriedade = nomePropriedade;
            ValorPropriedade = valorPropriedade;
        }

        public string NomePropriedade { get; set; }
        public string ValorPropriedade { get; set; }
    }
}
