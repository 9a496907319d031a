using System.Collections.Generic;
using System.Globalization;
using GFramework;

public class ConfigWishRecord{
	public int ID;
	public string Name;
	public int Kind;
	public int Num;
	public float Per;
	public ConfigWishRecord(string data){
		// Five tab-separated columns. Per is parsed in the invariant culture, as the table writes
		// it with a decimal point.
		string[] dataList = data.Replace("\r",string.Empty).Split('\t');
		int i = 0;
			ID = int.Parse(dataList[i++]);
			Name = dataList[i++];
			Kind = int.Parse(dataList[i++]);
			Num = int.Parse(dataList[i++]);
			Per = float.Parse(dataList[i++], CultureInfo.InvariantCulture);
	}
}

public class ConfigWish : GConfigDataTable<ConfigWishRecord>{
	public ConfigWish () : base ("ConfigWish")
	{
	}

	protected override void OnDataLoaded (){
		RebuildIndexField<int>("ID");
	}
	/// <summary>
	/// Returns the live record list, not a copy.
	/// </summary>
	public List<ConfigWishRecord> GetConfigWish(){
		return records;
	}
}
