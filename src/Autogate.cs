using UnityEngine;

/// <summary>
/// Component with no fields and empty Start and Update methods.
/// </summary>
public class Autogate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
