/*
 * A board slot that stores its index and toggles its BoxCollider.
 */
using UnityEngine;

public class MergeTaiZiPos : MonoBehaviour
{
    public int PosIndex;
    public void OnActiveCollider(bool isState)
    {
        GetComponent<BoxCollider>().enabled = isState;
    }
}
