/// <summary>
/// Course codes for StageMaster.setGameRules(int). An online PvP race plays by the mayhem rules,
/// as ModePvp does.
/// </summary>
public static class GameRuleType {
	public const int PvPMultiplayerActual = 4;
}
