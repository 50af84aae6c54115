// A row of the reference data's RefStoryDialogue table
public class ServerStoryDialogue
{
	public string storyDialogueRefID;
	/// <summary>
	/// Lines of one dialogue share a dialogueSetID, the kind of ID that ServerAreaQuest holds in
	/// dialogueBeforeSetID and dialogueAfterSetID.
	/// </summary>
	public string dialogueSetID;
	public string dialogue;
	public string speakerName;
	public string imageName;
	public string effect;
	public string x;
	public string y;
	public string width;
	public string height;
	public string flip;
	public string orderOfDialogue;
	public string position;
	public string dismiss;
	public string sceneID;
}
