/// <summary>
/// Per-font settings kept in UIClass.fontList; the one value is space.
/// </summary>
public class fontClass {

	public float space;
}
