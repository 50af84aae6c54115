// Blank = no pet
public enum PetType
{
	kPetTypeBlank,
	kPetTypeNormal
}
