/// <summary>
/// Banner size choices named by pixel dimensions, plus an Empty value.
/// </summary>
public enum MyBannerSizeEnum
{
	Empty,
	Banner_320x50,
	Banner_468x60,
	Banner_728x90
}
