namespace PELMEVEL.Common
{
    /// <summary>
    /// Game mode numbers as the common code asks for them; the values are the game's
    /// NameTBDGameManager.EGameMode (MainMenu, Ingame, Quit).
    /// </summary>
    public enum GameModeIndex
    {
        Start,
        SpaceAshtray,
        Quit
    }
}
