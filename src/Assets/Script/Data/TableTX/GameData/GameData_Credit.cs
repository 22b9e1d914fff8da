/// <summary>
/// Title and staff strings, readable anywhere but assignable only inside this class.
/// </summary>
public class GameData_Credit {
	public string Title
	{
		get;
		private set;
	}
	public string Staff
	{
		get;
		private set;
	}	
}
