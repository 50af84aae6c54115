// A row of the reference data's RefScene table
public class ServerScene
{
	public string sceneID;
	public string refSceneID;
	public string item;
	public string effect;
	public string framerate;
	public string x;
	public string y;
	public string scale;
	public string flip;
	public string type;
}
