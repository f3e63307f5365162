// Stand-in for the NGUI 2.x UI package (not NGUI): UIAtlas.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
    [Serializable]
    public class Sprite
    {
        public string name = "Unity Bug";
    }

    public List<Sprite> spriteList = new List<Sprite>();
}
