using UnityEngine;

public class StartGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Invoke("OnWaitGame",0);
    }

    /// <summary>
    /// Data is initialized before the GameManager prefab is created, and only when none exists.
    /// </summary>
    private void OnWaitGame()
    {
        if (GameManager.Instance == null)
        {
            DataManager.OnInitData();
            Instantiate(Resources.Load<GameObject>("Prefabs/GameManager"));
        }
    }
}
