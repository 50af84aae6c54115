// Popups of the asset download screen
public enum AssetDownloadPopupType
{
	AssetDownloadPopupTypeFirstTime,
	AssetDownloadPopupTypeSubsequentTime,
	AssetDownloadPopupTypeNewVersion,
	AssetDownloadPopupTypeTandC,
	AssetDownloadPopupTypeFacebookErr,
	AssetDownloadPopupTypeFacebookExist,
	AssetDownloadPopupTypeShard
}
