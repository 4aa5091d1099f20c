// Kinds of the power a flying super-power item (SuperPowerScript) hands to the cube it hits.
public static class GameConstants
{
	// SuperPowerScript.PowerFlag: the GameCube power type of the cube swapped with a super bomb
	// (GameEngine._superBombTargetPowerType), 5 for the king booster or 6 for the sun; power
	// types 1 (3x3 bomb), 2 (row) and 3 (column) are handed on, 4 has no effect.
	public const int SPEICAL_POWER_FIRE = 1;
	public const int SPEICAL_POWER_WIND = 2;
	public const int SPEICAL_POWER_STONE = 3;
	public const int SPEICAL_POWER_DEFENCE = 4;
	
	// Power types passed to GameCube.ChangeToPowerCube, as in GameEngine.InvokePowerGemEx.
	public static class GameCubeType
	{
		public const int FIRE = 1;
		public const int WIND = 2;
		public const int STONE = 3;
	}
}
