/*
 * Builds the Title and Game scenes in code, adding components and filling their serialized fields
 * by reflection. Register hands both builders to SceneManager, whose loader runs one with messages
 * held back, so every field is set before any Awake reaches the new components. Title holds the
 * window stack, hidden credits and main menu windows, and the start object. Game adds ground
 * bounds, game state, the player's root tip, four agents, a HUD with hidden win and lose dialogs,
 * and two cameras.
 */
using System.Collections.Generic;
using System.Reflection;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityTemplateProjects;
using UnityTemplateProjects.Behaviour;
using UnityTemplateProjects.Camera;
using UnityTemplateProjects.Player;
using UnityTemplateProjects.UserInterface;

namespace Example
{
    /// <summary>
    /// The Title and Game scenes, built as the editor's scene files would build them.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Agents are put on this layer, and the snatcher's mask is 1 &lt;&lt; 8 = 256, so only
        /// layer 8 passes that mask.
        /// </summary>
        public const int AgentLayer = 8;
        public static readonly Color White = new Color(1f, 1f, 1f), Yellow = new Color(1f, 1f, 0f), Red = new Color(1f, 0f, 0f), Green = new Color(0f, 1f, 0f);

        public static void Register()
        {
            SceneManager.Register("Title", Title);
            SceneManager.Register("Game", Game);
        }

        static void Title()
        {
            // Created first because messages follow the order of adding, so this Awake, which sets
            // Instance, runs before those of later components.
            new GameObject("Window stack").AddComponent<UI_WindowStack>();
            var creditsObject = Child("Credits", null, false);
            var credits = Add<UI_CreditsWindow>(creditsObject, ("m_backButton", Button("Back", creditsObject)));
            var menuObject = Child("Main menu", null, false);
            var menu = Add<UI_MainMenuWindow>(menuObject, ("m_playButton", Button("Play", menuObject)), ("m_creditsButton", Button("Credits", menuObject)), ("m_creditsWindow", credits));
            Add<UI_Start>(new GameObject("Start"), ("m_mainMenuWindow", menu));
        }

        static void Game()
        {
            // SamplePosition clamps to this 30 by 30 square, so sampled points stay within ±15 on
            // x and z.
            NavMesh.groundMin = new Vector3(-15f, 0f, -15f);
            NavMesh.groundMax = new Vector3(15f, 0f, 15f);
            new GameObject("Game state").AddComponent<GameStateManager>();
            new GameObject("Window stack").AddComponent<UI_WindowStack>();
            var root = new GameObject("Root");
            var tip = new GameObject("Root tip");
            // At speed 3, move 1 0 1 carries the tip from the origin to x = 3 over 50 frames.
            var rootTip = Add<RootTip>(tip, ("m_speed", 3f));
            Add<GrannySnatcher>(tip, ("m_snatchRadius", 1f), ("m_agentMask", new LayerMask { value = 1 << AgentLayer }), ("m_healthRegenAmountWhenSnatch", 10f), ("m_snatchClip", Clip("snatch")));
            // Root stays at the origin as the last root. A chop costs 60, so full health drops to
            // 40 and a second chop drops it to 0.
            Add<PlayerController>(new GameObject("Player"), ("rootTip", rootTip), ("m_lastRoot", root.transform), ("m_chopDamage", 60f));

            // Chaser 1 and Runner 1 face the origin, where the tip starts; Chaser 2 and Runner 2
            // face away from it.
            var agents = new List<AIStateMachine>
            {
                Agent("Chaser 1", new Vector3(0f, 0f, 9f), new Vector3(0f, 0f, -1f), true),
                Agent("Chaser 2", new Vector3(-10f, 0f, -8f), new Vector3(-1f, 0f, 0f), true),
                Agent("Runner 1", new Vector3(0f, 0f, -9f), new Vector3(0f, 0f, 1f), false),
                Agent("Runner 2", new Vector3(6f, 0f, 0f), new Vector3(1f, 0f, 0f), false),
            };
            var aiManager = Add<AIManager>(new GameObject("AI manager"), ("m_allAgents", agents));

            var hud = new GameObject("HUD");
            var bannerObject = Child("Banner", hud);
            var banner = Add<UI_AlertBanner>(bannerObject, ("alertText", bannerObject.AddComponent<TextMeshProUGUI>()));
            var resetter = new GameObject("Game resetter").AddComponent<GameResetter>();
            // The dialogs are hidden root objects rather than HUD children, so showing them
            // doesn't depend on the HUD's state.
            Add<UI_HUD>(hud, ("alertBanner", banner), ("healthBarFill", Child("Health fill", hud).AddComponent<Image>()), ("healthFullColor", Green), ("healthEmptyColor", Red),
                ("score", Child("Score", hud).AddComponent<TextMeshProUGUI>()), ("winDialog", Dialog("You won", resetter)), ("loseDialog", Dialog("You lost", resetter)));
            Add<WinLoseHandler>(new GameObject("Win lose handler"), ("m_aiManager", aiManager));

            var playerCamera = new GameObject("Player camera").AddComponent<CinemachineVirtualCamera>();
            // Cinemachine favours the higher priority, so against the end camera's default 0 the
            // player camera is the one in use.
            playerCamera.Priority = 10;
            Add<EndOfGameCamera>(new GameObject("End of game camera"), ("m_player", playerCamera), ("m_virtualCamera", new GameObject("End camera").AddComponent<CinemachineVirtualCamera>()));
        }

        static AIStateMachine Agent(string name, Vector3 position, Vector3 forward, bool chaseInsteadOfFlee)
        {
            var agent = new GameObject(name) { layer = AgentLayer };
            agent.transform.position = position;
            agent.transform.forward = forward;
            // The cone is a child, so it hides along with the agent but can also be switched off
            // alone, which Screen reports as hidden.
            var cone = Child("View cone", agent);
            cone.AddComponent<DecalProjector>();
            var navMeshAgent = agent.AddComponent<NavMeshAgent>();
            navMeshAgent.speed = 2.5f;
            agent.AddComponent<SphereCollider>();
            return Add<AIStateMachine>(agent, ("m_agent", navMeshAgent), ("m_fieldOfViewRenderer", Add<FieldOfViewRenderer>(cone, ("FOVMaterial", new Material()))),
                ("m_animator", agent.AddComponent<Animator>()), ("m_chaseInsteadOfFlee", chaseInsteadOfFlee), ("m_detectionAngle", 90f), ("m_detectionDistance", 6f),
                ("m_idleDuration", 6f), ("m_maxWalkDistance", 5f), ("m_fleeFromPlayerAngle", 45f), ("m_fleeRadius", 6f), ("m_lastSeenDuration", 2f), ("m_attackDuration", 1.5f),
                ("m_viewConeAttackColor", Red), ("m_defaultViewConeColor", White), ("m_playerInViewConeColor", Yellow),
                ("m_source", agent.AddComponent<AudioSource>()), ("m_chopClip", Clip("chop")), ("m_gaspClip", Clip("gasp")));
        }

        static UI_GenericWindow Dialog(string name, GameResetter resetter)
        {
            var dialog = Child(name, null, false);
            Button("Title", dialog).onClick.AddListener(resetter.Reset);
            return Add<UI_GenericWindow>(dialog, ("m_backButton", Button("Back", dialog)));
        }

        /// <summary>
        /// A null parent gives a root object; an inactive one also hides every child, since
        /// activity follows the parent chain.
        /// </summary>
        static GameObject Child(string name, GameObject parent, bool active = true)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent?.transform);
            child.SetActive(active);
            return child;
        }

        static Button Button(string name, GameObject window) => Child(name, window).AddComponent<Button>();

        static AudioClip Clip(string name) => new AudioClip { name = name, length = 1f };

        /// <summary>
        /// Adds a component and sets its serialized fields by name, as a scene file does.
        /// </summary>
        static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
        {
            // Inside a scene build AddComponent sends no message, so the fields set next are in
            // place before Awake.
            T component = gameObject.AddComponent<T>();
            foreach (var (field, value) in fields)
                typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            return component;
        }
    }
}
