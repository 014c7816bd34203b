namespace Startup
{
	/// <summary>
	/// Stands where the generated module initializer was called from. The runtime runs module
	/// initialization itself before any type of this assembly is used, so nothing is left to do
	/// when a constructor calls Initialize.
	/// </summary>
	internal static class ModuleInitializer
	{
		internal static void Initialize()
		{
			// Module set-up is done by the runtime; calls from type constructors are harmless.
		}
	}
}
