/*
 * Plays the whole game end to end from text commands and checks what each step leaves behind. Play
 * starts every test the same way: it sends console output to a StringWriter, sets the music stage
 * back to 1, starts a game with seed 1 and runs the given commands in order. Run adds commands to
 * the game already under way. The tests then read scene objects through Find and Shown, and the
 * music parameter through MusicStage. KitchenWon and BedroomWon are reused and chained, because a
 * room only opens after the one before it is cleaned.
 */
using System;
using System.IO;
using System.Linq;
using PELMEVEL.Common;
using PELMEVEL.Common.Sound;
using PELMEVEL.Game;
using PELMEVEL.Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time, each from a new start.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELMEVEL.Tests
{
    /// <summary>
    /// The game, played through the player as a user types it, with seed 1.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// With seed 1 the first deal is Cup2 Cup1 Pan2 Plate1 Pan1 Plate2: three misses lose; after
        /// Restart the deal is Plate1 Pan1 Cup1 Plate2 Pan2 Cup2, and three pairs win.
        /// </summary>
        internal static readonly string[] KitchenWon =
        {
            "click Play", "wait 1", "click KitchenInteractable", "wait 1.5",
            "click Card0", "click Card2", "click Card0", "click Card3", "click Card1", "click Card2",
            "click EndButton", "click Card0", "click Card3", "click Card1", "click Card4", "click Card2", "click Card5",
            "click EndButton", "wait 1.5"
        };

        /// <summary>
        /// With seed 1 the shadow object starts facing (-2, 4, 1): a yaw of 76 degrees, then a pitch
        /// of 22, line it up with +z.
        /// </summary>
        internal static readonly string[] BedroomWon = { "click BedroomInteractable", "wait 1.5", "drag -4 0 19", "drag 0 -2 11", "wait 1", "rclick", "wait 1.5" };

        /// <summary>
        /// A new game with seed 1, then the commands; returns what it printed.
        /// </summary>
        internal static string Play(params string[] commands)
        {
            // The engine prints scene loads and sound events as lines, so the tests search the
            // captured text with Contains and IndexOf.
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            // This static field is set before Start so that a stage left by an earlier test cannot
            // carry into this game.
            LevelHelper._mainMusicStageProgressionIndex = 1;
            Commands.Start(1);
            Run(commands);
            return output.ToString();
        }

        /// <summary>
        /// Run never restarts the game, so a test can check state between the phases of a single
        /// game.
        /// </summary>
        internal static void Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                Commands.Run(command);
            }
        }

        /// <summary>
        /// The true argument includes inactive objects, so hidden ones such as ShadowGame can still
        /// be found and checked with activeSelf; with no match, Array.Find returns null and the
        /// .gameObject access throws.
        /// </summary>
        internal static GameObject Find(string name) => Array.Find(UnityEngine.Object.FindObjectsOfType<Transform>(true), t => t.gameObject.name == name).gameObject;

        /// <summary>
        /// Checks an Image's sprite name first, then a Text's text, then the name of the first
        /// shared material, so walls such as KitchenWalls are compared by material name.
        /// </summary>
        internal static string Shown(string name) => Find(name).GetComponent<Image>()?.sprite.name ?? Find(name).GetComponent<Text>()?.text ?? Find(name).GetComponent<MeshRenderer>().sharedMaterials[0].name;

        /// <summary>
        /// Expected to rise from 1 on entering the game to 4 once the living room is cleaned.
        /// </summary>
        internal static float MusicStage => SoundManager.Instance.GetEvent(SndEventType.Main_Music).GetParameter(SndParameterType.MusicProgressionLabel);

        [Fact]
        public void Start_LoadsTheMainMenuAndStartsTheMusic()
        {
            string output = Play();

            Assert.Contains("scene loaded: PersistantManagers", output);
            Assert.Contains("Sound: Main_Music started", output);
            Assert.Contains("scene loaded: MainMenu", output);
            Assert.IsType<MainMenuGameMode>(GameManager.Instance.CurrentGameMode);
        }

        [Fact]
        public void Play_UnloadsTheMenuThenLoadsTheFiveGameScenes()
        {
            string output = Play("click Play", "wait 1");

            // IndexOf gives where each line first appears, or -1 if it was never printed.
            int[] at = Array.ConvertAll(new[] { "unloaded: MainMenu", "loaded: DefaultGame", "loaded: Graphics", "loaded: MiniGameMemory", "loaded: MiniGamePuzzle", "loaded: MiniGameShadow" }, output.IndexOf);
            Assert.DoesNotContain(-1, at);
            // If the array equals its sorted copy, the menu unloaded first and the five game
            // scenes loaded in exactly the listed order.
            Assert.Equal(at.OrderBy(i => i), at);
            Assert.IsType<IngameGameMode>(GameManager.Instance.CurrentGameMode);
            Assert.Equal(1f, MusicStage);
        }

        [Fact]
        public void QuitFromTheMenu_EndsTheApplication()
        {
            Play("click Quit");

            Assert.True(Commands.HasQuit);
        }

        [Fact]
        public void ClickOnTheGround_WalksThePlayerThere()
        {
            // After half a second the Walking flag must be set; after four more seconds the walk
            // must be over, with z ending between 4 and 5.
            Play("click Play", "wait 1", "click Ground", "wait 0.5");
            Transform player = LevelBehaviour.Instance.Player.transform;
            Animator animator = player.GetComponentInChildren<Animator>();
            Assert.True(animator.GetBool("Walking"));

            Run("wait 4");

            Assert.False(animator.GetBool("Walking"));
            Assert.InRange(player.position.z, 4f, 5f);
        }

        [Fact]
        public void CameraRig_FollowsThePlayerAndTheWheelZoomsEachWay()
        {
            Play("click Play", "wait 1", "click Ground", "wait 8");
            CameraController camera = LevelBehaviour.Instance.CamController;
            // The rig's parent has to be near the player but not on it: between 0.01 and 1.8 away.
            Assert.InRange(Vector3.Distance(camera.transform.parent.position, LevelBehaviour.Instance.Player.transform.position), 0.01f, 1.8f);

            // A positive wheel value must bring the camera to MinOffset within 1.5 seconds, and a
            // negative value back to MaxOffset.
            Run("scroll 1", "wait 1.5");
            Assert.InRange(Vector3.Distance(camera.transform.localPosition, camera.MinOffset.localPosition), 0f, 0.01f);

            Run("scroll -0.5", "wait 1.5");
            Assert.InRange(Vector3.Distance(camera.transform.localPosition, camera.MaxOffset.localPosition), 0f, 0.01f);
        }

        [Fact]
        public void ClickOnARoom_OpensItsGameOnlyWhenUnlocked()
        {
            // At the start the bedroom is locked, so the click must leave ShadowGame inactive and
            // camera control on; the eight-second wait lets any walk finish.
            Play("click Play", "wait 1", "click BedroomInteractable", "wait 8");
            Assert.False(Find("ShadowGame").activeSelf);
            Assert.True(LevelBehaviour.Instance.CamController.enabled);

            // The kitchen is open from the start, so the click opens the memory game, turns off
            // the Player and puts the camera on KitchenView.
            Run("click KitchenInteractable", "wait 1.5");

            Assert.True(Find("MemoryGame").activeSelf);
            Assert.False(LevelBehaviour.Instance.Player.enabled);
            Assert.InRange(Vector3.Distance(LevelBehaviour.Instance.CamController.transform.position, Find("KitchenView").transform.position), 0f, 0.01f);
        }

        [Fact]
        public void KitchenMemory_LostThenWon_CleansTheKitchenAndUnlocksTheBedroomOnly()
        {
            // The first ten commands open the kitchen and make three misses: Card0 Cup2 with Card2
            // Pan2, Card0 with Card3 Plate1, and Card1 Cup1 with Card2. That loses, offers Restart
            // and shows no check mark.
            Play(KitchenWon.Take(10).ToArray());
            Assert.Equal("Restart", Shown("EndButtonText"));
            Assert.False(Find("Check0").activeSelf);

            // Restart, then pairs 0-3, 1-4 and 2-5 match Plate, Pan and Cup in the new deal Plate1
            // Pan1 Cup1 Plate2 Pan2 Cup2.
            Run(KitchenWon.Skip(10).Take(7).ToArray());
            Assert.Equal("You Win !!!", Shown("EndText"));
            Assert.Equal("Continue", Shown("EndButtonText"));

            // Continue must swap the trash for the clean kitchen, open only the bedroom, raise the
            // music to stage 2, put the camera back at local (0, 20, -10) and return control.
            Run("click EndButton", "wait 1.5");
            Assert.True(Find("CleanKitchen").activeSelf);
            Assert.False(Find("TrashKitchen").activeSelf);
            Assert.Equal("KitchenClean", Shown("KitchenWalls"));
            Assert.True(Find("BedroomInteractable").GetComponent<Interactable>().enabled);
            Assert.False(Find("LivingInteractable").GetComponent<Interactable>().enabled);
            Assert.Equal(2f, MusicStage);
            Assert.InRange(Vector3.Distance(LevelBehaviour.Instance.CamController.transform.localPosition, new Vector3(0f, 20f, -10f)), 0f, 0.01f);
            Assert.True(LevelBehaviour.Instance.Player.enabled && LevelBehaviour.Instance.CamController.enabled);
        }

        [Fact]
        public void BedroomShadow_LinedUpThenRightClicked_CleansTheBedroomAndUnlocksTheLiving()
        {
            Play(KitchenWon);
            // The first five bedroom commands stop before the right click, so the object can be
            // checked as lined up with +z before the win.
            Run(BedroomWon.Take(5).ToArray());
            Assert.InRange(Vector3.Distance(Find("ShadowObject").transform.forward, Vector3.forward), 0f, 0.001f);

            Run("rclick", "wait 1.5");

            Assert.True(Find("CleanBedroom").activeSelf);
            Assert.Equal("BedroomClean", Shown("BedroomWalls"));
            Assert.True(Find("LivingInteractable").GetComponent<Interactable>().enabled);
            Assert.Equal(3f, MusicStage);
        }

        [Fact]
        public void LivingRoom_CleansFadesInTheEndImageAndAnyKeyQuits()
        {
            // The living room has no minigame: clicking it cleans the room at once and sets the
            // music to stage 4.
            Play(KitchenWon.Concat(BedroomWon).Concat(new[] { "click LivingInteractable", "wait 1.5" }).ToArray());
            Assert.True(Find("CleanLiving").activeSelf);
            Assert.Equal("LivingClean", Shown("LivingWalls"));
            Assert.Equal(4f, MusicStage);

            // After five seconds the end image must be fully opaque while the game keeps running;
            // only the key press quits.
            Run("wait 5");
            Assert.Equal(1f, Find("EndGameImage").GetComponent<CanvasGroup>().alpha);
            Assert.False(Commands.HasQuit);

            Run("key Space");
            Assert.True(Commands.HasQuit);
        }
    }
}
