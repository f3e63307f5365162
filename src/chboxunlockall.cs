/*
 * Mirrors the profile's UnlockAll flag: the checkbox takes its state from it at Awake and writes
 * each change back.
 */
using UnityEngine;

[AddComponentMenu("GuiBehaviour/Debug/chboxunlockall")]
public class chboxunlockall : MonoBehaviour
{
    public UICheckbox CheckBoxControl;


    void Awake()
    {
        CheckBoxControl.isChecked = Profile.Current.UnlockAll;
    }

    void OnActivate(bool isActive)
    {
        Profile.Current.UnlockAll = isActive;
    }
}
