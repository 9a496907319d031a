using GFramework;

public static class ConfigLoader
{
	/// <summary>
	/// Makes the table and fills it from the TextAsset at that Resources path.
	/// </summary>
	public static void LoadDataConfig<T>(ref T table, string path) where T : IConfigDataTable, new()
	{
		table = new T();
		table.LoadFromAssetPath(path);
	}
}
