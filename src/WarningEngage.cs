/*
 * Shows one on-screen warning that follows an attacked unit. The static Show and Clear work
 * through the latest awakened instance and a shared target unit. Each frame, Update pulses the red
 * channel of the label outline and moves the warning to the unit's screen position, kept within
 * the screen. It hides once the unit is null or dead, and also when the game state becomes
 * StageComplete.
 */
using UnityEngine;

/// <summary>
/// Предупреждение на турели о том, что ее атакуют.
/// </summary>
[AddComponentMenu("GuiBehaviour/GamePlay/WarningEngage")]
public class WarningEngage : UnityBehaviour
{
    /// <summary>
    /// Label.
    /// </summary>
    public UILabel label;

    /// <summary>
    /// Эффект.
    /// </summary>
    private Color effColor = Color.black;

    /// <summary>
    /// Активный экземпляр.
    /// </summary>
    private static WarningEngage Instance;

    /// <summary>
    /// Направление изменения цвета.
    /// </summary>
    private int dir = 1;

    private static Vector2 ScreenDimsHalf;

    private static UnitBase affectedUnit;

    private void Awake()
    {
        Instance = this;
        // Used as the clamp limits. For example, on 1920 by 1080, x stays within -960..960 and y
        // within -540..540.
        ScreenDimsHalf = new Vector2(Screen.width, Screen.height) / 2f;
        // Removing first keeps this instance's handler from being subscribed twice.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;
    }

    private void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.StageComplete)
        {
            Active(this.Transform, false, true);
        }
    }

    private void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        // The static reference is cleared only if it still points here, so a newer instance is not
        // dropped.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        if (affectedUnit != null && !affectedUnit.IsDead)
        {
            // Red bounces between 0 and 1 at one unit per second.
            if (this.effColor.r >= 1.0f)
            {
                this.dir = -1;
            }
            else if (this.effColor.r <= 0.0f)
            {
                this.dir = 1;
            }

            this.effColor.r += this.dir * Time.deltaTime;
            this.label.effectColor = this.effColor;
            Vector3 pos = GameViewCamera.ScreenCoords(affectedUnit.Transform.position);
            pos.x = Mathf.Clamp(pos.x, -ScreenDimsHalf.x, ScreenDimsHalf.x);
            pos.y = Mathf.Clamp(pos.y, -ScreenDimsHalf.y, ScreenDimsHalf.y);
            WarningEngage.Instance.Transform.localPosition = pos;
        }
        else
        {
            Active(this.Transform, false, true);
            affectedUnit = null;
        }
    }

    /// <summary>
    /// Показать предупреждение.
    /// </summary>
    public static void Show(UnitBase gu)
    {
        // With no instance yet, the GUI manager is asked to create the warning.
        if (Instance != null)
        {
            Active(WarningEngage.Instance.Transform, true, true);
        }
        else
        {
            GuiManager.ShowWarningEnagage();
        }
        // The target is stored in either branch.
        affectedUnit = gu;
    }

    /// <summary>
    /// Скрыть предупреждение.
    /// </summary>
    public static void Clear()
    {
        // With no instance, Clear does nothing and the target stays set.
        if (WarningEngage.Instance != null)
        {
            Active(WarningEngage.Instance.Transform, false, true);
            affectedUnit = null;
        }
    }
}
