using UnityEngine;

public class Sinus : MonoBehaviour
{

    private float startY;

    // Use this for initialization
    void Start()
    {
        startY = this.GetComponent<RectTransform>().position.y;
    }

    // Update is called once per frame
    void Update()
    {
        var position = this.GetComponent<RectTransform>().position;
        // Bobs 10 units either side of the start height over 2π seconds. Uses real time, so it
        // keeps moving when timeScale is 0.
        position.y = startY + Mathf.Sin(Time.realtimeSinceStartup) * 10.0f;
        this.GetComponent<RectTransform>().position = position;
    }
}
