/*
 * A merge-board button that can show a fire marker for a limited time. OnSetFire writes the
 * button's title plus a #1 or #0 flag to PlayerPrefs under the button's name and restarts the
 * countdown. Each frame, if the title is not "0", OnJumpMoney counts it down and hides the marker
 * when it runs out or the stored flag reads 0. Construction also hosts an instantiated effect
 * prefab in the hidden effect_comment graph.
 */
using FairyGUI;
using UnityEngine;

public class MainMergeItem : GButton
{
 
    /// <summary>
    /// Seconds left on the fire marker: set to DataManager.JUMP_MONEY_TIME by OnSetFire and counted
    /// down to 0 by OnJumpMoney.
    /// </summary>
    public float jumpTime;
    public float lastTime;
    public GGraph graph;
    public override void ConstructFromXML(FairyGUI.Utils.XML xml)
    {
        base.ConstructFromXML(xml);
        jumpTime = 0f;
    
         graph = GetChild("effect_comment").asGraph;
        // The prefab is wrapped in a GoWrapper so the FairyGUI graph can host the Unity object;
        // the graph is hidden right after.
        GameObject effectObject = UnityEngine.Object.Instantiate(
          UnityEngine.Resources.Load<GameObject>(ResPath.hengcheng_tishi));
        effectObject.transform.localPosition = Vector3.zero;
        GoWrapper wrapper = new GoWrapper(effectObject);
        wrapper.gameObject.transform.localScale = Vector3.one * 240;
        graph.SetNativeObject(wrapper);
        graph.visible = false;
    }
    public void OnSetFire(bool _isfire)
    {
     
        // The flag follows _isfire: 1 marks the fire as active, 0 lets OnJumpMoney keep it out; it
        // clears 1 to 0 when the timer runs out.
        PlayerPrefs.SetString(name, this.title + (_isfire ? "#1" : "#0"));

        GetChild("fire").visible = _isfire;
        jumpTime = DataManager.JUMP_MONEY_TIME;
        string[] timeInfo = PlayerPrefs.GetString(this.name).Split('#');
    }
    protected override void OnUpdate()
    {
        // Items titled "0" skip the countdown, so their timer and stored flag stay as they are.
        if (this.title != "0")
        {
            OnJumpMoney();
        }
    }
   
    public void OnJumpMoney()
    {   
        jumpTime -= Time.deltaTime;
        lastTime = jumpTime;
        // The stored string is "title#flag". With 0.05 s left and a 0.1 s frame, jumpTime goes to
        // -0.05, is clamped to 0, the marker hides and "title#0" is saved.
        string[] timeInfo = PlayerPrefs.GetString(this.name).Split('#');
        if (jumpTime <= 0 || timeInfo[1]=="0")
        {
            jumpTime = 0;
            GetChild("fire").visible = false;
          
            PlayerPrefs.SetString(name, this.title + "#0");
           
        }
        else
        {
            GetChild("fire").visible = true;
        }
    }
}
