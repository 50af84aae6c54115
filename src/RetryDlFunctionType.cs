// Request to retry from the asset download popup
public enum RetryDlFunctionType
{
	RetryDlFunctionTypeBlank,
	RetryDlFunctionTypeGetRefURL,
	RetryDlFunctionTypeGetRefData,
	RetryDlFunctionTypeGetAllPlayerInfo,
	RetryDlFunctionTypeSendCreateNoFB,
	RetryDlFunctionTypeSendCreateWithFB,
	RetryDlFunctionTypeSendToWELVONIX,
	RetryDlFunctionTypeSendWELVONIXResultBackend
}
