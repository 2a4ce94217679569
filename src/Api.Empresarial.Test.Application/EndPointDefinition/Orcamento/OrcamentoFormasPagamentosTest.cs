/*
 * Unit tests that call the handlers of the OrcamentosFormasPagamentos endpoint directly (Get,
 * GetAll, Add, Alter and Patch), each with a mocked request and a service built over the test
 * database. Each test seeds ten rows with SeedRepository, awaits the handler, wraps the returned
 * result in an OkObjectResult and reads its "Value" property by reflection to get the
 * NotificationHandleSingle envelope. The assertions check that the envelope has no error, that the
 * status code matches, and what the payload holds. Writes are then confirmed by reading the row or
 * the count back through RepositoryTest.
 */
using Api.Empresarial.Application.Dto;
using Api.Empresarial.Application.Dto.Orcamento;
using Api.Empresarial.Application.EndPointDefinition.Orcamento;
using Api.Empresarial.Domain;
using Api.Empresarial.Domain.Business.ValidateData;
using Api.Empresarial.Domain.Orcamento;
using Api.Empresarial.Domain.Services.Orcamento;
using Api.Empresarial.Infrastructure.Repository;
using Microsoft.AspNetCore.Mvc;
using XAct;

namespace Api.Empresarial.Test.Application.EndPointDefinition.Orcamento;

/// <summary>
/// ConfigurationsTest, MapperTest, UnitOfWorkTest, Context, MockRequest, RepositoryTest and
/// SeedRepository are not declared here and come from the generic base class.
/// </summary>
public sealed class OrcamentoFormasPagamentosTest : BaseEndPointUnitTest<OrcamentoFormaPagamentoDomain, OrcamentoFormaPagamentoDto>
{
	private readonly OrcamentosFormasPagamentos _orcamentoFormaPagamentosEndPoint;
	private readonly ServiceOrcamentoFormaPagamento _serviceOrcamentoFormaPagamento;

	/// <summary>
	/// The Add test expects key 11 and a count of 11 after seeding this many rows. The keys 3, 5
	/// and 7 used by the other tests are meant to fall inside the seeded range.
	/// </summary>
	private const int _quantidadeRegistrosDomain = 10;

	public OrcamentoFormasPagamentosTest()
	{

		_orcamentoFormaPagamentosEndPoint = new OrcamentosFormasPagamentos();
		// The second unit of work is for OrcamentoDomain and shares the same Context, so the
		// service sees the budget rows that the write tests seed.
		_serviceOrcamentoFormaPagamento = new ServiceOrcamentoFormaPagamento(ConfigurationsTest, MapperTest, UnitOfWorkTest, new UnitOfWork<OrcamentoDomain>(Context));
	}

	private protected override async void GetTest()
	{
		SeedRepository(new OrcamentoFormaPagamentoDomain(), _quantidadeRegistrosDomain);

		// The final argument 3 is the key that is fetched, and the check below expects
		// CodigoPagamento 3 to come back.
		var resultado = await _orcamentoFormaPagamentosEndPoint.Get(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoFormaPagamento,3);

		var objectValue = new OkObjectResult(resultado);
		// GetObjectPropertyValues returns name/value pairs of the result. If the "Value" entry is
		// not of this envelope type, the cast with as gives null and the null-forgiving access
		// below throws.
		var endPointValue = objectValue.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value as
			NotificationHandleSingle<OrcamentoFormaPagamentoDto>;

		Assert.False(endPointValue!.ContainError, string.Join(Environment.NewLine, endPointValue.Notifications));
		// In this envelope a successful read reports 302 Found rather than 200.
		Assert.Equal(StatusCodes.Status302Found, endPointValue.StatusCode);
		Assert.True(endPointValue.Results.CodigoPagamento==3);
	}

	private protected override async void GetAllTest()
	{
		SeedRepository(new OrcamentoFormaPagamentoDomain(), _quantidadeRegistrosDomain);

		var resultado = await _orcamentoFormaPagamentosEndPoint.GetAll(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoFormaPagamento,1);

		var objectValue = new OkObjectResult(resultado);
		var endPointValue = objectValue.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value as
			NotificationHandleSingle<PageResultsDomain<OrcamentoFormaPagamentoDto>>;

		Assert.False(endPointValue!.ContainError, string.Join(Environment.NewLine, endPointValue.Notifications));
		Assert.Equal(StatusCodes.Status302Found, endPointValue.StatusCode);
		
		var quantidadeRegistroRetornadoEndpoint = endPointValue.Results.QuantidadeRegistros;
		// This compares the envelope's total record count with the row count in the database, not
		// with the number of items on the returned page.
		var quantidadeRegistroBancoDados = await RepositoryTest.GetCount();

		Assert.True(quantidadeRegistroRetornadoEndpoint==quantidadeRegistroBancoDados, "Quantidade de registros retornados não é igual a quantidade de registros no banco de dados.");
	}

	private protected override async void AddTest()
	{
		SeedRepository(new OrcamentoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
		// Budget rows are seeded next to the payment forms, because the service also works through
		// a budget unit of work.
		SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

		var formaPagamentoDto = DefinirValorPropriedadesRequeridas(new OrcamentoFormaPagamentoDto());

		var resultado = await _orcamentoFormaPagamentosEndPoint.Add(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoFormaPagamento, formaPagamentoDto);

		var objectValue = new OkObjectResult(resultado);
		var endPointValue = objectValue.Value.GetObjectPropertyValues().First(x => x.Key == "Value").Value as
			NotificationHandleSingle<OrcamentoFormaPagamentoDto>;

		Assert.False(endPointValue!.ContainError, string.Join(Environment.NewLine, endPointValue.Notifications));
		Assert.Equal(StatusCodes.Status201Created, endPointValue.StatusCode);
		// With 10 seeded rows, the new record is expected to receive key 11.
		Assert.Equal(11, endPointValue.Results.CodigoPagamento);

		var quantidadeRegistroBancoDados = await RepositoryTest.GetCount();
		Assert.Equal(11, quantidadeRegistroBancoDados);
	}

	private protected override async void AlterTest()
	{
		SeedRepository(new OrcamentoFormaPagamentoDomain(), _quantidadeRegistrosDomain);
		SeedRepository(new OrcamentoDomain(), _quantidadeRegistrosDomain);

		var formaPagamentoDto = DefinirValorPropriedadesRequeridas(new OrcamentoFormaPagamentoDto());
		// A distinctive value lets the later checks tell the altered field apart from the seeded
		// data.
		formaPagamentoDto.ValorTotalJurosCompostos = 1.45m;

		var resultado = await _orcamentoFormaPagamentosEndPoint.Alter(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoFormaPagamento, 5, formaPagamentoDto);

		var objectValue = new OkObjectResult(resultado);

		var endPointValue = objectValue.Value.GetObjectPropertyValues().First(x => x.Key == "Value")
			.Value as NotificationHandleSingle<OrcamentoFormaPagamentoDto>;

		Assert.False(endPointValue!.ContainError, string.Join(Environment.NewLine, endPointValue.Notifications));
		Assert.Equal(StatusCodes.Status202Accepted, endPointValue.StatusCode);

		Assert.Equal(1.45m, endPointValue.Results.ValorTotalJurosCompostos);

		var valorRetornado = endPointValue.Results.ValorTotalJurosCompostos;

		// The row is read back so the test checks what was stored, not only what the handler
		// echoed. If the row is missing, the ?. gives null and the Equal check fails.
		var resultadoBancoDados = await RepositoryTest.Get(5);

		Assert.Equal(valorRetornado, resultadoBancoDados?.ValorTotalJurosCompostos);
	}

	private protected override async void PatchTest()
	{
		SeedRepository(new OrcamentoFormaPagamentoDomain(), _quantidadeRegistrosDomain, "CodigoOrcamento");
		SeedRepository( new OrcamentoDomain(), _quantidadeRegistrosDomain);

		// The new value is given as the string "7.15", and the patch must convert it to the
		// decimal 7.15 that is asserted below.
		var listPropertyToChange = new[] { new PartialDto("ValorTotalJurosCompostos", "7.15") };

		var resultado = await _orcamentoFormaPagamentosEndPoint.Patch(MockRequest.Object, ConfigurationsTest, _serviceOrcamentoFormaPagamento, 7, listPropertyToChange);

		var objectValue = new OkObjectResult(resultado);

		var endPointValue = objectValue.Value.GetObjectPropertyValues().First(x => x.Key == "Value")
			.Value as NotificationHandleSingle<OrcamentoFormaPagamentoDto>;

		Assert.False(endPointValue!.ContainError, string.Join(Environment.NewLine, endPointValue.Notifications));
		Assert.Equal(StatusCodes.Status202Accepted, endPointValue.StatusCode);

		Assert.Equal(7.15m, endPointValue.Results.ValorTotalJurosCompostos);

		var valorRetornado = endPointValue.Results.ValorTotalJurosCompostos;

		var resultadoBancoDados = await RepositoryTest.Get(7);

		Assert.Equal(valorRetornado, resultadoBancoDados?.ValorTotalJurosCompostos);
	}
}
