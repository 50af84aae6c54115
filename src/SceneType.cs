// Layers of a dialogue scene
public enum SceneType
{
	kSceneTypeBlank,
	kSceneTypeBg,
	kSceneTypeFgStatic,
	kSceneTypeFgAnimation
}
