/// <summary>
/// Holds one theme's number, name, stage name and stage count; ToString shows only name and
/// maxStage.
/// </summary>
public class ThemeData
{
	public int themeNumber;
	public string name;
	public string stageName;
	public int maxStage;
	
	public ThemeData(int themeNumber, string name, string stageName, int maxStage)
	{
		this.themeNumber = themeNumber;
		this.name = name;
		this.stageName = stageName;
		this.maxStage = maxStage;
	}
	
	public override string ToString ()
	{
		return "name = " + this.name + ", maxStage = " + this.maxStage;
	}
}
