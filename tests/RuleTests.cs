/*
 * Tests the shared parts one at a time: input polling, the sequencer, paths, game-mode lookup and
 * switching, the timer, the vector helpers, and the card and shadow rules. Most tests start a game
 * with the statically imported GameTests.Play, then drive single frames with Engine.SetKey,
 * SetAxis and Step. The path and timer tests use Engine.Reset and build their objects by hand, and
 * the vector test needs no engine. CountingSequence and OtherSequence count their own updates, so
 * the test can see which sequence the sequencer runs.
 */
using System.Collections.Generic;
using PELMEVEL.Common;
using PELMEVEL.Game;
using PELMEVEL.Player;
using PELMEVEL.TD;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Xunit;
using static PELMEVEL.Tests.GameTests;

namespace PELMEVEL.Tests
{
    /// <summary>
    /// The common parts, and the rules that the game rests on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// DoUpdate is called only on the sequence the sequencer is running, so this count shows
        /// whether and how often that happened.
        /// </summary>
        private class CountingSequence : ASequence
        {
            public int updates;

            public override void DoUpdate(float deltaTime) => updates++;
        }

        /// <summary>
        /// A separate subclass gives the sequencer a second type to switch to; because it derives
        /// from CountingSequence, it counts its own updates as well.
        /// </summary>
        private class OtherSequence : CountingSequence { }

        [Fact]
        public void InputManager_PollsButtonsKeysAndAxesEachFrame()
        {
            Play();
            InputManager input = InputManager.Instance;

            // Both keys and the wheel are set before one frame: the right button must read as
            // pressed and held on that frame, and the axis must carry 0.5.
            Engine.SetKey(KeyCode.Mouse1, true);
            Engine.SetKey(KeyCode.Alpha3, true);
            Engine.SetAxis("Mouse ScrollWheel", 0.5f);
            Engine.Step(Commands.FrameTime);
            Assert.True(input.MouseRightClick.pressed && input.MouseRightClick.held && input.Shortcut3.pressed);
            Assert.Equal(0.5f, input.MouseScrollWheel.value);

            // After release, the right button is released and no longer held, while Alpha3, still
            // down, is held but no longer pressed; pressed lasts only for the frame the key goes
            // down.
            Engine.SetKey(KeyCode.Mouse1, false);
            Engine.Step(Commands.FrameTime);
            Assert.True(input.MouseRightClick.released && !input.MouseRightClick.held);
            Assert.True(input.Shortcut3.held && !input.Shortcut3.pressed);
        }

        [Fact]
        public void Sequencer_RunsTheCurrentSequenceAndFiresEachListenerOnce()
        {
            Play();
            GameObject go = null;
            // Registers a builder that the engine runs when "Sequences" loads; it creates a
            // sequencer with both sequences and fills the private _sequences list through
            // GameScenes.Serialize.
            Engine.Scenes["Sequences"] = () =>
            {
                go = new GameObject("Sequencer", typeof(ASequencer), typeof(CountingSequence), typeof(OtherSequence));
                GameScenes.Serialize(go.GetComponent<ASequencer>(), ("_sequences", new List<ASequence> { go.GetComponent<CountingSequence>(), go.GetComponent<OtherSequence>() }));
            };
            SceneManager.LoadScene("Sequences", LoadSceneMode.Additive);
            Engine.Step(Commands.FrameTime);
            ASequencer sequencer = go.GetComponent<ASequencer>();
            CountingSequence first = go.GetComponent<CountingSequence>();
            OtherSequence second = go.GetComponent<OtherSequence>();
            // After one frame only the first listed sequence has run, once, and reflection shows
            // that the current game mode's non-public _sequencer field holds this sequencer.
            Assert.Equal(1, first.updates);
            Assert.Same(sequencer, typeof(AGameMode).GetField("_sequencer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(GameManager.Instance.CurrentGameMode));

            int exits = 0;
            int enters = 0;
            void Entered() => enters++;
            first.OnExit += () => exits++;
            // Entered is subscribed twice, and the sequencer is sent Other, Counting, Other before
            // one frame. The asserts demand exactly one exit, one Entered call and one update of
            // the second, so neither the double subscription nor the back-and-forth may add extra
            // calls.
            second.OnEnter += Entered;
            second.OnEnter += Entered;
            sequencer.GoToSequence<OtherSequence>();
            sequencer.GoToSequence<CountingSequence>();
            sequencer.GoToSequence<OtherSequence>();
            Engine.Step(Commands.FrameTime);

            Assert.Equal(1, exits);
            Assert.Equal(1, enters);
            Assert.Equal(1, second.updates);

            sequencer.enabled = false;
            Assert.False(sequencer.Enabled);
        }

        [Fact]
        public void ActorPath_GivesTheDirectionAlongThePathAndReportsItsEnd()
        {
            // No game is started; the path gets three child locators at (0,0,0), (0,0,5) and
            // (5,0,5).
            Engine.Reset();
            GameObject path = new GameObject("Path", typeof(Path));
            foreach (Vector3 position in new[] { Vector3.zero, new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 5f) })
            {
                GameObject locator = new GameObject("Locator");
                locator.transform.SetParent(path.transform);
                locator.transform.position = position;
            }
            ActorPath actorPath = new ActorPath();
            actorPath.Initialize(path.GetComponent<Path>());

            // Each call can move the current locator on, so the same position (5.5, 0, 5) first
            // gives +x and then zero once the last locator counts as reached; the expected results
            // depend on this call order.
            Assert.Equal(Vector3.forward, actorPath.GetDirectionFromCurrentLocator(Vector3.zero));
            Assert.Equal(Vector3.forward, actorPath.GetDirectionFromCurrentLocator(new Vector3(0f, 0f, 5.5f)));
            Assert.Equal(new Vector3(1f, 0f, 0f), actorPath.GetDirectionFromCurrentLocator(new Vector3(5.5f, 0f, 5f)));
            Assert.False(actorPath.HasReachLastLocator);
            Assert.Equal(Vector3.zero, actorPath.GetDirectionFromCurrentLocator(new Vector3(5.5f, 0f, 5f)));
            Assert.True(actorPath.HasReachLastLocator);

            // 5 + 5 = 10 along the open path.
            Assert.Equal(10f, path.GetComponent<Path>().GetTotalLength());
            // The new locator sits at the origin; once TryGetChildsIfNeeded reads the children
            // again, the length gains the distance from (5,0,5) to the origin, about 7.071, for
            // roughly 17.071, compared to three decimals.
            new GameObject("Locator").transform.SetParent(path.transform);
            path.GetComponent<Path>().TryGetChildsIfNeeded();
            Assert.Equal(10f + Vector3.Distance(new Vector3(5f, 0f, 5f), Vector3.zero), path.GetComponent<Path>().GetTotalLength(), 3);
        }

        [Fact]
        public void GameModes_AreLookedUpByIndexAndSceneListenersHearUntilRemoved()
        {
            Play();
            // Looking up the Quit index gives a QuitGameMode that equals itself but neither the
            // current mode nor null; index 7 fails and leaves the out value null.
            Assert.True(GameManager.Instance.TryGetGameModeAsState((int)GameModeIndex.Quit, out AGameMode quit));
            Assert.IsType<QuitGameMode>(quit);
            Assert.True(quit.Equals(quit));
            Assert.False(quit.Equals(GameManager.Instance.CurrentGameMode));
            Assert.False(quit.Equals((AGameMode)null));
            Assert.False(GameManager.Instance.TryGetGameModeAsState(7, out AGameMode none));
            Assert.Null(none);

            List<string> heard = new List<string>();
            UnityAction<Scene, LoadSceneMode> loaded = (scene, mode) => heard.Add("loaded " + scene.name);
            SceneManagerHelper.AddListenerToSceneLoaded(loaded);
            SceneManagerHelper.AddListenerToSceneUnloaded(scene => heard.Add("unloaded " + scene.name));
            Run("click Play");
            // The loaded listener is removed after the click but before the wait, so the test
            // requires the menu to unload during the click and the game scenes to load only later,
            // unheard.
            SceneManagerHelper.RemoveListenerToSceneLoaded(loaded);
            Run("wait 1");

            Assert.Equal(new[] { "unloaded MainMenu" }, heard);
        }

        [Fact]
        public void GameModeMachine_EntersTheNextModeOnlyOnceAllItsScenesUnloaded()
        {
            Play("click Play", "wait 1");
            List<bool> quitAtUnload = new List<bool>();
            SceneManagerHelper.AddListenerToSceneUnloaded(scene => quitAtUnload.Add(Commands.HasQuit));

            // Requesting Quit does not change the mode at once; during the wait all five game
            // scenes must unload while HasQuit is still false, and only then is Quit entered.
            GameManager.Instance.RequestGameMode((int)GameModeIndex.Quit);
            Assert.IsType<IngameGameMode>(GameManager.Instance.CurrentGameMode);
            Run("wait 0.1");

            Assert.Equal(new[] { false, false, false, false, false }, quitAtUnload);
            Assert.True(Commands.HasQuit);
        }

        [Fact]
        public void Timer_CallsBackOnceAndReachesExactlyOneAtItsEnd()
        {
            Engine.Reset();
            // One 0.1-second frame runs before the timer exists. The asserts then require two
            // Update calls to leave the 0.25-second timer running and four to stop it, with
            // Progress exactly 1 and the callback fired once.
            Engine.Step(0.1f);
            int stops = 0;
            Timer timer = new Timer(0.25f, true);
            timer.OnStopCallback += () => stops++;
            timer.Start();

            timer.Update();
            timer.Update();
            Assert.True(timer.IsRunning && stops == 0 && timer.Progress < 1f);

            timer.Update();
            timer.Update();
            Assert.False(timer.IsRunning);
            Assert.Equal(1, stops);
            Assert.Equal(1f, timer.Progress);
        }

        [Fact]
        public void Equality_NeedsEveryAxisStrictlyWithinTheFidelity()
        {
            Vector3 fidelity = new Vector3(0.1f, 0.1f, 0.1f);

            // Each axis has to differ by strictly less than the fidelity: 0.05 passes and 0.2
            // fails. A zero fidelity fails even for identical vectors, since 0 < 0 is false.
            Assert.True(new Vector3(1f, -1f, 0.05f).Equality(new Vector3(1.05f, -1.05f, 0f), fidelity));
            Assert.False(new Vector3(1f, 0f, 0f).Equality(new Vector3(1f, 0.2f, 0f), fidelity));
            Assert.False(Vector3.zero.Equality(Vector3.zero, Vector3.zero));
            Assert.Equal(new Vector3(1f, 2f, 3f), new Vector3(-1f, 2f, -3f).Abs());
        }

        [Fact]
        public void Memory_AMissClearsTheSelectionAndAFoundPairStaysUp()
        {
            // First deal: Cup2 Cup1 Pan2 Plate1 Pan1 Plate2.
            Play("click Play", "wait 1", "click KitchenInteractable", "wait 1.5", "click Card0", "click Card2");
            // Card0 and Card2 (Cup2, Pan2) miss, so both turn back face down and no check mark
            // shows.
            Assert.False(Find("Check2").activeSelf);
            Assert.Equal("CardBack", Shown("Card0"));

            // One card chosen alone shows its face and check mark while the other cards stay face
            // down.
            Run("click Card1");
            Assert.True(Find("Check1").activeSelf);
            Assert.Equal("Cup1", Shown("Card1"));
            Assert.Equal("CardBack", Shown("Card0"));

            // Repeated clicks on Card1, then Card0 (Cup2), must end with the Cup pair face up and
            // Check1 still shown.
            Run("click Card1", "click Card1", "click Card0", "click Card0");
            Assert.Equal("Cup2", Shown("Card0"));
            Assert.Equal("Cup1", Shown("Card1"));
            Assert.True(Find("Check1").activeSelf);
        }

        [Fact]
        public void Shadow_RightClickWinsOnlyOnceSnappedToTheNearerZ()
        {
            Play(KitchenWon);
            // A right click before any drag must not win, so the walls stay dirty.
            Run("click BedroomInteractable", "wait 1.5", "rclick");
            Assert.Equal("BedroomDirty", Shown("BedroomWalls"));

            // These drags turn the object to face -z; the right click that follows still wins and
            // raises the music to stage 3.
            Run("drag 5 0 21", "drag 0 2 11", "wait 1");
            Assert.InRange(Vector3.Distance(Find("ShadowObject").transform.forward, -Vector3.forward), 0f, 0.001f);

            Run("rclick");
            Assert.Equal(3f, MusicStage);
        }
    }
}
