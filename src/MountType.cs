// Default = the starter mount (refID 1000)
public enum MountType
{
	kMountTypeDefault,
	kMountTypeNormal
}
