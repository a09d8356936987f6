// The side an NPC belongs to; AICharacter ignores attacks from its own fraction.
public enum NPCFraction
{
	StandartNPC,
	Criminals,
	Cops
}
