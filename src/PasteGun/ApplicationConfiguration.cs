internal static class ApplicationConfiguration
{
	public static void Initialize()
	{
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(defaultValue: false);
#if NET
		Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
	}
}
