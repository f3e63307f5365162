using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Cool down control
/// </summary>
[AddComponentMenu("Gui/Controls/Cool down control")]
public class CooldownControl : UnityBehaviour
{
    /// <summary>
    /// Fill sprite
    /// </summary>
    public UIFilledSprite fs;

    /// <summary>
    /// cool down timeout
    /// </summary>
    public float timeout;

    /// <summary>
    /// Тип команды
    /// </summary>
    public AircraftSupportWeaponType WeaponType;

    /// <summary>
    /// CD timer
    /// </summary>
    private float timer;

    /// <summary>
    /// Active cool downs
    /// </summary>
    private static HashSet<CooldownControl> ActiveCooldowns = new HashSet<CooldownControl>();

    /// <summary>
    /// Gets или sets EnabledForClick
    /// </summary>
    public bool EnabledForClick { get; protected set; }

    /// <summary>
    /// Gets a value indicating whether StartCd
    /// </summary>
    public bool StartCd { get; private set; }

    /// <summary>
    /// Awake
    /// </summary>
    private void Awake()
    {
        this.fs.fillAmount = 0.0f;
        // Registers in a static set so UpdateCoolDowns can drive every live control from one
        // place; OnDestroy must undo this.
        ActiveCooldowns.Add(this);
        this.EnabledForClick = true;
    }

    /// <summary>
    /// On destroy
    /// </summary>
    private void OnDestroy()
    {
        ActiveCooldowns.Remove(this);
    }

    /// <summary>
    /// Start cool down
    /// </summary>
    public void StartCD()
    {
        // A second start while running is ignored, so the timer is not restarted.
        if (!this.StartCd)
        {
            this.StartCd = true;
            this.timer = this.timeout;
            this.EnabledForClick = false;
        }
    }

    /// <summary>
    /// Reset cooldown
    /// </summary>
    public void ResetCD()
    {
        // Does nothing when no cooldown is running, so a button disabled by DisableButton stays
        // disabled.
        if (this.StartCd)
        {
            this.StartCd = false;
            this.fs.fillAmount = 0.0f;
            this.EnabledForClick = true;
        }
    }

    /// <summary>
    /// UpdateCooldown
    /// </summary>
    private void UpdateCooldown()
    {
        if (this.StartCd)
        {
            this.timer -= Time.deltaTime;
            // Fill runs from 1 down toward 0; with timeout 10 and timer 2.5 the fill is 0.25.
            this.fs.fillAmount = this.timer / this.timeout;
            // The timer has to pass below zero, so completion lands on the first frame after the
            // timeout.
            if (this.timer < 0.0f)
            {
                this.StartCd = false;
                this.fs.fillAmount = 0.0f;
                this.EnabledForClick = true;

                // The completion notice is only sent when the timer runs out, not on ResetCD.
                GuiManager.ShowAircraftWeaponCooldownComplete(this.WeaponType);
            }
        }
    }

    /// <summary>
    /// EnableButton
    /// </summary>
    public void EnableButton()
    {
        this.fs.fillAmount = 0.0f;
        this.EnabledForClick = true;
    }

    /// <summary>
    /// DisableButton
    /// </summary>
    public void DisableButton()
    {
        this.fs.fillAmount = 1f;
        this.EnabledForClick = false;
    }

    /// <summary>
    /// Update cool downs
    /// </summary>
    public static void UpdateCoolDowns()
    {
        // Only updates when called from outside; this component has no Update of its own.
        foreach (var activeCd in ActiveCooldowns)
        {
            if (activeCd != null)
            {
                activeCd.UpdateCooldown();
            }
        }
    }
}
