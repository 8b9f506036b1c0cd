/*
 * Each status stores its letter's character code, so PROCESSADO_SUCESSO equals 83.
 */
namespace xentry2.modelo
{
	public enum Situacao
	{
		PENDENTE_INTEGRADOR = (int)'I',
		PENDENTE_DMS = (int)'D',
		PROCESSADO_SUCESSO = (int)'S',
		PROCESSADO_ERRO = (int)'E',
		PROCESSANDO = (int)'P',
	}
}
