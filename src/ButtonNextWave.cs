/*
 * On click, asks MissionManager to move on to the next wave.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/ButtonNextWave")]
public class ButtonNextWave : MonoBehaviour
{
    void OnClick()
    {
        MissionManager.NextWave();
    }
}
