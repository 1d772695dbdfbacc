using UnityEngine;

/// <summary>
/// Scroller component whose Start and Update are empty, so fspeed is stored but never read here.
/// </summary>
public class MoveBG : MonoBehaviour
{
    public float fspeed = 1.0f;//速度

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
