using UnityEngine;

public class RotateVector3 : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Spins about Y at 10 degrees per second, whatever the frame rate.
        transform.Rotate(new Vector3(0, Time.deltaTime * 10, 0));
    }
}
