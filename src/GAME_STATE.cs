// States of the board (GameEngine.ToState/InState): 1 is GameEngine.GAME_STATE_INIT, the first
// fill set by GameStart, and 2 the play that follows it.
public static class GAME_STATE
{
	// A prop in use; no code enters this state.
	public const int GAME_ST_USING_PROP = 3;
}
