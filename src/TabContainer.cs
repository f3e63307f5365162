/*
 * Builds a vertical column of tab buttons from two parallel lists, pairing each localization key
 * with a tab type by index. When the two lists differ in length, it logs an error and builds only
 * as many buttons as the shorter list has. The first button is activated, and so is the button
 * whose type matches the static lastActiveTab.
 */
using UnityEngine;

[AddComponentMenu("Gui/Container/Tab container")]
public class TabContainer : ContainerElementBase
{
    public GameObject ButtonTabPrefab;
    public Transform ButtonsTabElementsTransForm;

    public System.Collections.Generic.List<string> ElementsNameKeys = new System.Collections.Generic.List<string>();
    public System.Collections.Generic.List<TabElementType> ElementsPrefabs = new System.Collections.Generic.List<TabElementType>();

    private Vector3 ButtonsTabElementsOffset = new Vector3(0f, -100f, 0f);

    /// <summary>
    /// Static, so the value carries over between container instances; it starts as StrikeSelect.
    /// </summary>
    public static TabElementType lastActiveTab = TabElementType.StrikeSelect;

    public override void Init(){}

    public void SetView()
    {
        TabElementButton btn= null;
        // With 3 prefabs and 2 keys, for example, only 2 buttons are built.
        int elementCount = Mathf.Min(ElementsPrefabs.Count, ElementsNameKeys.Count);
        if (ElementsPrefabs.Count != ElementsNameKeys.Count)
        {
            Debug.LogError("Error: not for all buttons were set elements prefabs");
        }

        for (int i = 0; i < elementCount; i++)
        {
            // Button i is placed at y = -100 * i, so the buttons sit at 0, -100 and -200.
            btn = UnityBehaviour.InstantiateAttach<TabElementButton>(ButtonsTabElementsTransForm, ButtonTabPrefab, Vector3.zero, Quaternion.identity,
                ButtonsTabElementsOffset * i, Quaternion.identity);
            btn.SetElement(ElementsNameKeys[i], ElementsPrefabs[i]);
            // When lastActiveTab is not the first entry, Activate is called twice: first on button
            // 0, then on the matching button.
            if (i == 0 || ElementsPrefabs[i] == TabContainer.lastActiveTab)
                btn.Activate();
        }

        
    }
}
