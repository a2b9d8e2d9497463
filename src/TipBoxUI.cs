/*
 * Centres itself on the root at depth -1000 once built from XML, then plays t_noads and disposes
 * itself when the transition ends.
 */
using UnityEngine;
using FairyGUI;

public class TipBoxUI:GComponent
{
    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        base.ConstructFromXML(cxml);
        this.position = new Vector3((GRoot.inst.width - this.width) / 2, (GRoot.inst.height - this.height) / 2,-1000f);
        GetTransition("t_noads").Play(delegate () { Dispose(); });
    }
 }
