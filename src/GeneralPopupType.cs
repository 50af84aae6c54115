// Kinds of general popup
public enum GeneralPopupType
{
	GeneralPopupTypeGeneral,
	GeneralPopupTypeQuit,
	GeneralPopupTypeShard,
	GeneralPopupTypeBuyConfirmation
}
