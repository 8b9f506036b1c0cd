/*
 * Operations are numbered one to eight, so the default zero value names none.
 */
namespace xentry2.modelo
{
	public enum Operacao
	{
		INIT_JOB = 1,
		GET_PRICES = 2,
		TRANSFER_JOBTODMS = 3,
		TRANSFER_JOBTOASM = 4,
		FINISH_ORDER = 5,
		GET_DMSSETTINGS = 6,
		RUN_VERIFICATION = 7,
		GET_DATABYID = 8,
	}
}
