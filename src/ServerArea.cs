// A row of the reference data's RefArea table (read by LitJson; every value is a string)
public class ServerArea
{
	public string areaRefID;
	public string areaName;
	public string areaIdentifierID;
	public string beforeAreaRefID;
	public string nextAreaRefID;
	public string areaImage;
	public string starRequiredQty;
	public string displayOrder;
	public string isDisplayed;
	public string areaType;
}
