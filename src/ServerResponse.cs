// The server's answer to getRefData, {"success":..., "value":{...}}, read by LitJson and kept in the cache file
public class ServerResponse
{
	public bool success;
	public ServerValue value;
	
	public ServerValue getValue(){
		return value;
	}
}
