using UnityEngine;

public class ResAddress
{
    /// <summary>
    /// Icon URL prefix; callers add the level number to get the item in the Res_Common package.
    /// </summary>
    public static string TL_icon = "ui://Res_Common/";

}
