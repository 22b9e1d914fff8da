/// <summary>
/// Builds resource paths as "type/name", e.g. Character with "Hero" gives "Character/Hero".
/// </summary>
public class ResourcePath {
	public enum ResourceType {
		Character = 0,
	}

	public static string GetPath( ResourceType type, string name ) {
		return string.Format( "{0}/{1}", type.ToString( ), name );
	}
}
