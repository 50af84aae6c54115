// Languages of the game
public enum LanguageType
{
	kLanguageTypeEnglish,
	kLanguageTypeThai,
	kLanguageTypeBahasa,
	kLanguageTypeChinese,
	kLanguageTypeArabic
}
