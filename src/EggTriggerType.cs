// Egg cube types: a run of them is recorded as the last egg by GameEngine.CheckDisappear, which
// compares the matched cube type with these. 31 is the egg the stage data places (code 31).
public enum EggTriggerType
{
	GOOD_EGG_1 = 31,
	GOOD_EGG_2 = 32,
}
