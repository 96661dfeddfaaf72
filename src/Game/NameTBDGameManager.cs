using PELMEVEL.Common;
using System.Collections.Generic;
using UnityEngine;

namespace PELMEVEL.Game
{
    /// <summary>
    /// Maps each game mode number to its state; the numbers are the EGameMode values, so the order
    /// of the enum must match the keys.
    /// </summary>
    public class NameTBDGameManager : GameManager
    {
        public enum EGameMode
        {
            MainMenu,
            Ingame,
            Quit
        }

        protected override Dictionary<int, AState> ConstructGameMode()
        {
            return new Dictionary<int, AState>() {
                { (int) EGameMode.MainMenu, new MainMenuGameMode(this) },
                { (int) EGameMode.Ingame, new IngameGameMode(this) },
                { (int) EGameMode.Quit, new QuitGameMode(this) },
            };
        }
    }
}
