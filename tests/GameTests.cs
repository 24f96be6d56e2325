/*
 * Plays the example game headlessly through the static Program driver and checks each job of the
 * title menu, agents, root tip, health, scoring, end screens and window stack. Program.Start loads
 * the title, Click presses a named button, Run and Move step frames, and Screen returns a text
 * snapshot that most assertions search. Every test begins with Program.Start, directly or through
 * Play, and then reads singletons such as PlayerController.Instance and GameStateManager.Instance
 * or components found in the scene. Those instances and the scene are shared, so the assembly
 * attribute below turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityTemplateProjects;
using UnityTemplateProjects.Behaviour;
using UnityTemplateProjects.Player;
using UnityTemplateProjects.UserInterface;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Plays the scenes as the example builds them, one test a job, then the rules the jobs rest on.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Expected window and button line of the title scene, reused wherever a test must prove it
        /// is back on the main menu.
        /// </summary>
        const string MainMenu = "windows: Main menu; buttons: Play, Credits";

        /// <summary>
        /// Loads the title and presses Play, which the PlayLoadsTheGame test shows leads to the
        /// Game scene with no windows open.
        /// </summary>
        static void Play()
        {
            Program.Start();
            Program.Click("Play");
        }

        /// <summary>
        /// Looks an agent up by its GameObject name; First throws if no agent carries that name.
        /// </summary>
        static AIStateMachine Agent(string name) => Object.FindObjectsOfType<AIStateMachine>().First(a => a.gameObject.name == name);
        /// <summary>
        /// The view cone colour is read from the material of the DecalProjector on the agent's
        /// FieldOfViewRenderer, so tests compare it with the colour fields the agent exposes.
        /// </summary>
        static Color Cone(AIStateMachine agent) => agent.FieldOfViewRenderer.GetComponent<DecalProjector>().material.color;
        /// <summary>
        /// Takes the first RootTip the scene returns; indexing throws if there is none.
        /// </summary>
        static Transform Tip => Object.FindObjectsOfType<RootTip>()[0].transform;

        /// <summary>
        /// Steps frames until the condition holds, capped at 1000 calls so a state that never
        /// changes cannot hang the test; it does not fail by itself, so the assertion that follows
        /// must check the outcome.
        /// </summary>
        static void Until(Func<bool> condition)
        {
            for (int frame = 0; frame < 1000 && !condition(); frame++)
                Program.Run(0f);
        }

        /// <summary>
        /// Takes 100 health off, which drains a full bar, since a 25 point loss shows as fill 0.75;
        /// the one Run lets the game react before the screen is read.
        /// </summary>
        static void Lose()
        {
            PlayerController.Instance.AddToPlayerHealth(-100f);
            Program.Run(0f);
        }

        [Fact]
        public void TitleShowsTheMainMenu()
        {
            Program.Start();
            // StartsWith pins the order: the scene line first, then the menu line.
            Assert.StartsWith("scene: Title\n" + MainMenu + "\n", Program.Screen());
        }

        [Fact]
        public void CreditsOpenAndBackReturnsToTheMainMenuOnEveryVisit()
        {
            Program.Start();
            // Two rounds prove that Back restores the main menu on a later visit too, not only the
            // first.
            for (int visit = 0; visit < 2; visit++)
            {
                Assert.True(Program.Click("Credits"));
                Assert.Contains("windows: Credits; buttons: Back\n", Program.Screen());
                Assert.True(Program.Click("Back"));
                Assert.Contains(MainMenu + "\n", Program.Screen());
            }
        }

        [Fact]
        public void PlayLoadsTheGame()
        {
            Play();
            string screen = Program.Screen();
            Assert.StartsWith("scene: Game\nwindows: ; buttons: \n", screen);
            // Four agents are in the scene, matching the TotalAgents count asserted in
            // ManagerCountsTheAgents.
            Assert.Contains("Score: 0/4\nHealth fill: 1.00", screen);
        }

        [Fact]
        public void AgentIdlesThenWandersThenIdlesAgain()
        {
            Play();
            var agent = Agent("Runner 2");
            Vector3 start = agent.transform.position;
            Assert.Equal("Idle", agent.Animator.stateName);
            Assert.True(agent.Agent.isStopped);
            Assert.Equal(agent.DefaultViewConeColor, Cone(agent));

            // The extra 0.1 second makes sure the idle timer has run out before the state is
            // checked.
            Program.Run(agent.IdleDuration + 0.1f);
            Assert.Equal("Searching", agent.Animator.stateName);
            Assert.False(agent.Agent.isStopped);
            Until(() => agent.Animator.stateName != "Searching");
            Assert.Equal("Idle", agent.Animator.stateName);
            // A lower bound of 0.1 proves the agent really moved, and the upper bound is its own
            // walk limit.
            Assert.InRange((agent.transform.position - start).magnitude, 0.1f, agent.MaxWalkDistance);
        }

        [Fact]
        public void TipStillInAViewConeIsSeenAndLeavingItResets()
        {
            Play();
            var agent = Agent("Runner 2");
            // The tip is placed in Runner 2's cone without Move, so it counts as still and brings
            // the warning banner, not a chase.
            Tip.position = new Vector3(9f, 0f, 0f);
            Program.Run(0f);
            Assert.Equal(agent.PlayerInViewConeColor, Cone(agent));
            Assert.Contains("Banner: Don't move!!!", Program.Screen());

            // Moving the tip back to the origin takes it out of the cone, which must restore the
            // default colour and clear the banner.
            Tip.position = Vector3.zero;
            Program.Run(0f);
            Assert.Equal(agent.DefaultViewConeColor, Cone(agent));
            Assert.DoesNotContain("Banner", Program.Screen());
            Assert.Equal("Idle", agent.Animator.stateName);
        }

        [Fact]
        public void ChaserCatchesTheMovingTipAndChopsItsRoot()
        {
            Play();
            var chaser = Agent("Chaser 1");
            // These two moves carry the tip in front of Chaser 1 while it is moving, which sets
            // off the catch.
            Program.Move(-1f, 0f, 1f);
            Program.Move(0f, 1f, 1.5f);
            string screen = Program.Screen();
            Assert.Contains("Banner: You've been caught!!", screen);
            Assert.Contains("gasp", screen);
            Assert.Equal("Running", chaser.Animator.stateName);
            Assert.Equal(chaser.ViewConeAttackColor, Cone(chaser));
            // While caught, the tip is held, so a further Move must leave its position unchanged.
            Vector3 held = Tip.position;
            Program.Move(1f, 0f, 0.5f);
            Assert.Equal(held, Tip.position);

            // The chaser goes from Running to Stomp to Idle, and each step is waited for in turn.
            Until(() => chaser.Animator.stateName != "Running");
            Assert.Equal("Stomp", chaser.Animator.stateName);
            Assert.Contains("chop", Program.Screen());
            Until(() => chaser.Animator.stateName != "Stomp");
            screen = Program.Screen();
            Assert.Equal("Idle", chaser.Animator.stateName);
            // The chop leaves health at 0.40 from a full 1.00 and puts the tip back at the origin.
            Assert.Contains("Health fill: 0.40", screen);
            Assert.Contains("Root tip: (0.00, 0.00, 0.00)", screen);
            Assert.DoesNotContain("Banner", screen);
            Program.Move(1f, 0f, 0.5f);
            // Once released, movement works again, so the same move now carries the tip from the
            // origin to x 1.5.
            Assert.Equal(1.5f, Tip.position.x, 0.01f);
        }

        [Fact]
        public void AgentThatDoesNotChaseFleesTheMovingTipThenIdles()
        {
            Play();
            var runner = Agent("Runner 1");
            // Moving the tip toward Runner 1 makes it run off along negative z, away from the tip.
            Program.Move(0f, -1f, 1.2f);
            Assert.Equal("Running", runner.Animator.stateName);
            Assert.True(Tip.position.z < -3f && runner.transform.position.z < -9f);
            Program.Run(1f);
            Assert.Equal("Running", runner.Animator.stateName);
            // After one more second it is still running, and after another 1.5 it has stopped and
            // stands farther than FleeRadius from the tip.
            Program.Run(1.5f);
            Assert.Equal("Idle", runner.Animator.stateName);
            Assert.True(runner.transform.position.z - Tip.position.z < -runner.FleeRadius);
        }

        [Fact]
        public void SnatcherCatchesAnAgentAheadAndHeals()
        {
            Play();
            // Health is first halved, so the heal from the snatch shows as the fill rising from
            // 0.50 to 0.60.
            PlayerController.Instance.AddToPlayerHealth(-50f);
            Program.Move(1f, 0f, 1.5f);
            var agent = Agent("Runner 2");
            string screen = Program.Screen();
            Assert.True(agent.IsDead);
            Assert.Contains("Runner 2: Death_GroundPull at (6.00, 0.00, 0.00), cone hidden", screen);
            Assert.Contains("sounds: snatch", screen);
            Assert.Contains("Health fill: 0.60", screen);
            Assert.Contains("Score: 1/4", screen);
        }

        [Fact]
        public void HealthBarFillsAndColoursWithHealth()
        {
            Play();
            PlayerController.Instance.AddToPlayerHealth(-25f);
            // At fill 0.75 the bar colour is expected to have red 0.25 and green 0.75.
            Assert.Contains("Health fill: 0.75 RGBA(0.250, 0.750, 0.000, 1.000)", Program.Screen());
        }

        [Fact]
        public void AllAgentsDeadWinsTheGame()
        {
            Play();
            // Catching each agent directly, then running 1.1 seconds, lets the game notice that
            // none are left.
            foreach (var agent in Object.FindObjectsOfType<AIStateMachine>())
                agent.SetCaught();
            Program.Run(1.1f);
            string screen = Program.Screen();
            Assert.Contains("windows: You won; buttons: Title, Back", screen);
            Assert.Contains("cameras: Player camera 0, End camera 99", screen);
        }

        [Fact]
        public void NoHealthLosesTheGame()
        {
            Play();
            Lose();
            string screen = Program.Screen();
            Assert.Contains("Banner: You died, loser!!!", screen);
            Assert.Contains("windows: You lost; buttons: Title, Back", screen);
            Assert.Contains("cameras: Player camera 0, End camera 99", screen);
        }

        [Fact]
        public void DialogBackClosesItAndTitleReturnsToTheMainMenu()
        {
            Play();
            Lose();
            // Back closes the lost dialog but leaves the Game scene, so Play is called again
            // before the Title button is tried.
            Assert.True(Program.Click("Back"));
            Assert.StartsWith("scene: Game\nwindows: ; buttons: \n", Program.Screen());

            Play();
            Lose();
            Assert.True(Program.Click("Title"));
            Assert.StartsWith("scene: Title\n" + MainMenu, Program.Screen());
        }

        [Fact]
        public void ManagerCountsTheAgents()
        {
            Play();
            Agent("Runner 2").SetCaught();
            Program.Run(0f);
            var manager = AIManager.Instance;
            // One tuple compares all four counts after a single agent is caught.
            Assert.Equal((4, 3, 1, 3), (manager.TotalAgents, manager.NumberOfAgentsRemaining, manager.NumberOfAgentsDead, manager.NumberOfAgentsStillAlive()));
        }

        [Fact]
        public void SnatchedAgentThatSawTheTipMoveStaysDead()
        {
            Play();
            var chaser = Agent("Chaser 1");
            // The tip sits in the chaser's view, and the chaser is caught before the tip moves;
            // the move must not pull it out of the dead state.
            Tip.position = new Vector3(0f, 0f, 6f);
            chaser.SetCaught();
            Program.Move(1f, 0f, 0.5f);
            Assert.Equal("Death_GroundPull", chaser.Animator.stateName);
            Assert.IsType<AIDeadState>(chaser.CurrentState);

            var wanderer = Agent("Runner 2");
            // The wanderer is caught only once it has nearly reached its destination, and it must
            // still end up dead.
            Until(() => wanderer.CurrentState is AIWanderState && wanderer.Agent.remainingDistance < 0.1f);
            wanderer.SetCaught();
            Program.Run(0f);
            Assert.IsType<AIDeadState>(wanderer.CurrentState);
        }

        [Fact]
        public void HealthStaysWithinItsScaleAndThePlayerDiesOnce()
        {
            Play();
            int deaths = 0;
            // Counts the playerDies events, so the test can prove that draining past zero twice
            // fires it once.
            PlayerController.Instance.playerDies += () => deaths++;
            // Healing at full health must keep the fill at 1.00.
            PlayerController.Instance.AddToPlayerHealth(50f);
            Assert.Contains("Health fill: 1.00", Program.Screen());
            PlayerController.Instance.AddToPlayerHealth(-150f);
            PlayerController.Instance.AddToPlayerHealth(-10f);
            Assert.Contains("Health fill: 0.00", Program.Screen());
            Assert.Equal(1, deaths);
        }

        [Fact]
        public void OnlyTheFirstEndOfAGameCounts()
        {
            Play();
            var states = new List<GameStateManager.GameState>();
            // Records every state change; only the first end condition, LOST, may appear, and the
            // later win is ignored.
            GameStateManager.Instance.StateUpdated += states.Add;
            GameStateManager.Instance.SetEndCondition(false);
            GameStateManager.Instance.SetEndCondition(true);
            Assert.Equal(new[] { GameStateManager.GameState.LOST }, states);
            Assert.Contains("windows: You lost;", Program.Screen());
        }

        [Fact]
        public void WindowStackSuspendsAndResumesTheWindowBeneath()
        {
            Program.Start();
            var beneath = new GameObject("Beneath").AddComponent<RecordingWindow>();
            var top = new GameObject("Top").AddComponent<RecordingWindow>();
            // Pushing a second window must suspend and hide the first; popping must resume it and
            // exit the top one.
            UI_WindowStack.Instance.Push(beneath);
            UI_WindowStack.Instance.Push(top);
            Assert.False(beneath.gameObject.activeSelf);
            UI_WindowStack.Instance.Pop(true);
            Assert.Equal(new[] { "Enter", "Suspend", "Resume" }, beneath.Calls);
            Assert.Equal(new[] { "Enter", "OnExitedWindow" }, top.Calls);
            Assert.True(beneath.gameObject.activeSelf);
            Assert.False(top.gameObject.activeSelf);
        }

        /// <summary>
        /// Test window that records its lifecycle calls in order so the stack's call sequence can
        /// be checked; Tick does nothing.
        /// </summary>
        class RecordingWindow : UI_Window
        {
            public readonly List<string> Calls = new List<string>();

            public override void Tick(float deltaTime)
            {
            }

            public override void Enter() => Calls.Add("Enter");
            public override void Suspend() => Calls.Add("Suspend");
            public override void Resume() => Calls.Add("Resume");
            public override void OnExitedWindow() => Calls.Add("OnExitedWindow");
        }
    }
}
