using UnityEngine;

public class ForceDefeatScript : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // A ball hitting this trigger ends the game unless it already scored.
        if (other.tag == "ball")
            other.SendMessage("ForceDefeatDetected");

    }
}
