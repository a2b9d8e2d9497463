using FairyGUI;
using UnityEngine;

/// <summary>
/// Moves the guide loader onto the guide button when P is pressed; both are fetched in
/// construction.
/// </summary>
public class GuideLayerUI : GComponent
{
    private GLoader gcom_guide;
    private GButton guide_btn;
    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        
        gcom_guide = GetChild("guide_load").asLoader;
        guide_btn = GetChild("guide_btn").asButton;
    }

    protected override void OnUpdate()
    {
        if (Input.GetKeyDown(KeyCode.P))
        {
            gcom_guide.position = guide_btn.position;
            Debug.Log("pso");
        }
    }
   
}
