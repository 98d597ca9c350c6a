/// <summary>
/// Icon prefab names (MenuResources loads "2DToolkitResources/Icons/" + name for each value) and
/// server icon names, parsed with Enum.Parse. Only the names the code uses are known. None is
/// the IAP item default and Max means no icon.
/// </summary>
public enum IconType
{
	mpt_1000,
	ooredoo_1000,
	belverex_1000,
	None,
	Max
}
