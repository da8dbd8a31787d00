/// <summary>
/// The game's current state; each member names the scene that holds it.
/// </summary>
public static class GameState
{
    public enum STATE
    {
        Menu,
        Cutscene_1_Opening,
        Level_A_AkoCastle,
        Ako_Dojo,
        WorldMap
    }

    public static STATE state;
}
