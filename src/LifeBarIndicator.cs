/*
 * Keeps one health bar per enemy unit or jammer and draws each bar above its target every frame.
 * Assign pairs a target with a function that reads its health. The bar sprites live under a root
 * object that holds this component and is created on first need. Sprites freed by Die or UnlinkAll
 * go to a free list and are reused. LateUpdate reads LifebarSettings, sets each fill from the
 * health function and hides a bar whose target is gone, inactive or behind the camera, or that is
 * full in the hit-only mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Life bars over enemy units and jammers, shown as LifebarSettings says: none, only the damaged
/// ones, or all. Bars are pooled under the life bar camera (or the UI root).
/// </summary>
public class LifeBarIndicator : UnityBehaviour
{
    /// <summary>
    /// World units above the target's position at which the bar is drawn.
    /// </summary>
    public static float Height = 5;

    private class Bar
    {
        public UnityBehaviour target;
        public Func<float> health;
        public UIFilledSprite sprite;
    }

    private static LifeBarIndicator instance;
    /// <summary>
    /// Static so that Assign and Die work before any instance exists. A target appears at most
    /// once, because Link unlinks it first.
    /// </summary>
    private static List<Bar> bars = new List<Bar>();
    private static List<UIFilledSprite> freeSprites = new List<UIFilledSprite>();

    public static void Assign(UnitBase unit)
    {
        Link(unit, () => unit.Health01);
    }

    public static void Assign(Jammer jammer)
    {
        Link(jammer, () => jammer.HitPoints01);
    }

    public static void Die(UnitBase unit)
    {
        Unlink(unit);
    }

    public static void Die(Jammer jammer)
    {
        Unlink(jammer);
    }

    public static void UnlinkAll()
    {
        // The loop walks backward because Unlink removes entries from bars.
        for (int i = bars.Count - 1; i >= 0; i--)
        {
            Unlink(bars[i].target);
        }
    }

    private static void Link(UnityBehaviour target, Func<float> health)
    {
        // Unlinking first keeps a single bar per target when the same target is assigned again.
        Unlink(target);
        // The root is rebuilt when no instance exists, and no bar is made at all while GuiManager
        // is missing.
        if (instance == null)
        {
            if (GuiManager.Instance == null)
            {
                return;
            }
            // The bars of an earlier root went with it.
            bars.Clear();
            freeSprites.Clear();
            var root = new GameObject("LifeBars");
            root.transform.parent = GuiManager.Instance.LifeBarCamera != null ? GuiManager.Instance.LifeBarCamera.transform : GuiManager.Instance.Transform;
            instance = root.AddComponent<LifeBarIndicator>();
        }
        UIFilledSprite sprite;
        if (freeSprites.Count > 0)
        {
            sprite = freeSprites[freeSprites.Count - 1];
            freeSprites.RemoveAt(freeSprites.Count - 1);
        }
        else
        {
            var go = new GameObject("LifeBar");
            go.transform.parent = instance.Transform;
            sprite = go.AddComponent<UIFilledSprite>();
            sprite.spriteName = "lifebar";
        }
        sprite.name = "LifeBar " + target.name;
        bars.Add(new Bar { target = target, health = health, sprite = sprite });
        // One update runs at once so that the new bar is filled, placed and shown or hidden before
        // the next frame.
        instance.LateUpdate();
    }

    private static void Unlink(UnityBehaviour target)
    {
        // The cast to object makes this a reference comparison rather than one through any
        // overloaded == of the type.
        int i = bars.FindIndex(b => b.target == (object)target);
        if (i >= 0)
        {
            // A sprite that has been destroyed is dropped rather than pooled.
            if (bars[i].sprite != null)
            {
                Active(bars[i].sprite.gameObject, false);
                freeSprites.Add(bars[i].sprite);
            }
            bars.RemoveAt(i);
        }
    }

    private void LateUpdate()
    {
        LifeBarRenderingType mode = LifebarSettings.CurrentLifeBarsRendering;
        foreach (Bar bar in bars)
        {
            // A bar is hidden if there is no game camera, the mode is None, or the target is null
            // or inactive in the hierarchy.
            bool show = GameViewCamera.Camera != null && mode != LifeBarRenderingType.None && bar.target != null && bar.target.gameObject.activeInHierarchy;
            if (show)
            {
                bar.sprite.fillAmount = bar.health();
                // In Hitted mode only damaged targets show: a fill of 1 hides the bar and 0.8
                // shows it.
                show = mode != LifeBarRenderingType.Hitted || bar.sprite.fillAmount < 1;
            }
            if (show)
            {
                Vector3 point = bar.target.Transform.position + Vector3.up * Height;
                // A screen z of 0 or below puts the point behind the camera, so the bar is hidden.
                show = GameViewCamera.Camera.WorldToScreenPoint(point).z > 0;
                bar.sprite.cachedTransform.localPosition = GameViewCamera.ScreenCoords(point);
            }
            // The active state is changed only when it differs, not every frame.
            if (bar.sprite.gameObject.activeSelf != show)
            {
                Active(bar.sprite.gameObject, show);
            }
        }
    }
}
