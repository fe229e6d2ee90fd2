/// <summary>
/// Three descending integer codes, gathered in declaration order in names.
/// </summary>
public class FontIconName
{
	public const int FontIconCode001 = 65535;

	public const int FontIconCode002 = 65534;

	public const int FontIconCode003 = 65533;

	public static readonly int[] names = new int[3] { 65535, 65534, 65533 };
}
