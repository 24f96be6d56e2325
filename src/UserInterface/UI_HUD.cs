/*
 * Drives the in-game HUD from events. PlayerController events update the health bar and show or
 * hide the alert banner, and a win or loss from GameStateManager pushes the matching dialog onto
 * the window stack. The score shows dead agents over total agents from AIManager and is redrawn
 * every frame in Update. Start draws the initial view and subscribes, and OnDestroy unsubscribes
 * from the PlayerController events.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Unity.Mathematics;
using UnityTemplateProjects.Behaviour;

namespace UnityTemplateProjects.UserInterface
{
    public class UI_HUD : MonoBehaviour
    {
        [SerializeField] private UI_AlertBanner alertBanner;

        // Health bar!
        [SerializeField] private Image healthBarFill;
        [SerializeField] private Color healthFullColor;
        [SerializeField] private Color healthEmptyColor;

        // Text
        [SerializeField] private TextMeshProUGUI score;

        [SerializeField] private UI_Window winDialog;
        [SerializeField] private UI_Window loseDialog;

        void Start()
        {
            // Before any event arrives, the banner starts hidden, the bar starts full at 100, and
            // the current score is shown.
            SetUpAlertBanner(false);
            UpdatePlayerHealthBar(100);
            UpdatePlayerScore();
            Singleton<PlayerController>.Instance.playerHealthChanged += OnPlayerHealthChanged;
            Singleton<PlayerController>.Instance.playerDies += OnPlayerDies;

            Singleton<PlayerController>.Instance.NewPlayerRiskOccurred += OnNewRisk;
            Singleton<PlayerController>.Instance.EnteredAICone += OnEnteredViewCone;
            Singleton<PlayerController>.Instance.ExitedAICone += OnExitViewCone;
            Singleton<PlayerController>.Instance.PlayerChopped += OnPlayerChopped;

            Singleton<GameStateManager>.Instance.StateUpdated += OnStateUpdated;
        }

        private void Update()
        {
            UpdatePlayerScore();
        }

        private void OnDestroy()
        {
            // If no PlayerController instance is returned, the unsubscribing below is skipped.
            if (Singleton<PlayerController>.Instance == null)
                return;
            
            Singleton<PlayerController>.Instance.playerHealthChanged -= OnPlayerHealthChanged;
            Singleton<PlayerController>.Instance.playerDies -= OnPlayerDies;
            Singleton<PlayerController>.Instance.NewPlayerRiskOccurred -= OnNewRisk;
            Singleton<PlayerController>.Instance.EnteredAICone -= OnEnteredViewCone;
            Singleton<PlayerController>.Instance.ExitedAICone -= OnExitViewCone;
            Singleton<PlayerController>.Instance.PlayerChopped -= OnPlayerChopped;
        }

        void OnPlayerDies()
        {
            // Hiding first and then showing leaves the banner visible with the death message in
            // place of any earlier alert.
            SetUpAlertBanner(false);
            SetUpAlertBanner(true, "You died, loser!!!");
        }

        void OnPlayerHealthChanged(float healthValue)
        {
            UpdatePlayerHealthBar(healthValue);
        }

        void OnNewRisk(AIBaseState aiBaseState)
        {
            // Matches on the state's runtime type: a chase raises the caught alert, a death
            // refreshes the score, and any other state is ignored.
            switch (aiBaseState)
            {
                case AIChaseState _:
                    SetUpAlertBanner(true, "You've been caught!!");
                    break;
                case AIDeadState _:
                    UpdatePlayerScore();
                    break;
            }
        }

        void OnEnteredViewCone()
        {
            SetUpAlertBanner(true, "Don't move!!!");
        }

        void OnExitViewCone()
        {
            SetUpAlertBanner(false);
        }

        void OnPlayerChopped()
        {
            SetUpAlertBanner(false);
        }

        void UpdatePlayerHealthBar(float healthValue)
        {
            // Health runs from 0 to 100. For 75, unlerp gives 0.75 and the lerp from 0 to 1
            // returns it unchanged, so the bar is three-quarters full and each colour channel sits
            // 75% of the way from empty to full, with alpha fixed at 1. math.lerp does not clamp,
            // so health outside 0 to 100 extrapolates the colour.
            float healthSliderValue = math.unlerp(0f, 100.0f, healthValue);
            float lerpSlider = math.lerp(0f, 1.0f, healthSliderValue);
            healthBarFill.fillAmount = lerpSlider;
            Color newColor = new Color()
            {
                r = math.lerp(healthEmptyColor.r, healthFullColor.r, healthSliderValue),
                g = math.lerp(healthEmptyColor.g, healthFullColor.g, healthSliderValue),
                b = math.lerp(healthEmptyColor.b, healthFullColor.b, healthSliderValue),
                a = 1.0f,
            };
            healthBarFill.color = newColor;
        }

        void UpdatePlayerScore()
        {
            // Update calls this every frame, so it returns quietly when no AIManager instance is
            // returned; 3 dead of 10 agents shows as 3/10.
            if(Singleton<AIManager>.Instance == null)
                return;
            string scoreText = Singleton<AIManager>.Instance.NumberOfAgentsDead.ToString() + "/" + Singleton<AIManager>.Instance.TotalAgents.ToString();
            score.text = scoreText;
        }

        void SetUpAlertBanner(bool setActive, string message = "")
        {
            // The message is written only when the banner is shown, so hiding it keeps the
            // previous text.
            alertBanner.gameObject.SetActive(setActive);
            if (setActive)
            {
                alertBanner.PopulateBanner(message);
            }
        }

        void OnStateUpdated(GameStateManager.GameState gameState)
        {
            // Only WON and LOST push a dialog; other states leave the window stack alone.
            switch (gameState)
            {
                case GameStateManager.GameState.WON:
                    Singleton<UI_WindowStack>.Instance.Push(winDialog);
                    break;
                case GameStateManager.GameState.LOST:
                    Singleton<UI_WindowStack>.Instance.Push(loseDialog);
                    break;
            }
        }
    }
}
