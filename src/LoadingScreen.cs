/*
 * Loading screen that waits for the user: Init hooks state changes and hides the click-to-continue
 * label, which is shown once the state becomes WaitingUserForStartLevel, while Update pulses its
 * effect colour's alpha. Reaching InGame or Menu destroys the screen, and OnDestroy unhooks the
 * handler.
 */
using UnityEngine;

[AddComponentMenu("Gui/Background/Loading")]
public class LoadingScreen : UnityBehaviour
{
    public UILabel ClickToContinue;
    private int dir = 1;
    Color effColor = Color.white;

    public void Init()
    {
        // Removing before adding keeps repeated Init calls from registering the handler twice.
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
        GameStateManager.OnGameStateChanged += GameStateManager_OnGameStateChanged;

        Active(ClickToContinue.cachedTransform, false);
        effColor = ClickToContinue.effectColor;
    }

    void GameStateManager_OnGameStateChanged()
    {
        if (GameStateManager.CurrentState == GameState.WaitingUserForStartLevel)
        {
            Active(ClickToContinue.cachedTransform, true);
        }

        if (GameStateManager.CurrentState == GameState.InGame || GameStateManager.CurrentState == GameState.Menu)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        // Alpha moves by one unit per second in the direction of dir and dir flips once alpha
        // passes 1 or drops below 0.3, so the glow bounces between roughly 0.3 and 1.
        effColor.a += Time.deltaTime * dir;
        ClickToContinue.effectColor = effColor;
        if (effColor.a > 1 || effColor.a < 0.3f)
        {
            dir *= -1;
        }
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStateChanged -= GameStateManager_OnGameStateChanged;
    }
}
