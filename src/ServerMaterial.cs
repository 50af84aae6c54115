// A row of the reference data's RefMaterial table
public class ServerMaterial
{
	public string materialRefID;
	public string materialName;
	public string materialDescription;
	public string materialImage;
	public string spiritType;
}
