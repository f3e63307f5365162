/*
 * Each frame shows the current profile's money on the label, skipping frames with no current
 * profile.
 */
using UnityEngine;

public class ScoreLabel : MonoBehaviour
{
    public UILabel label;

	void Start () 
    {
	
	}
	
	void Update () 
    {
        if (Profile.Current != null)
        {
            label.text = Profile.Current.Money.ToString();
        }
	}
}
