using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class attached to UNITY object to test resolution
/// </summary>
public class ResolutionTest : MonoBehaviour
{
    /// <summary>
    /// Redirected from inspector
    /// </summary>
    [SerializeField]
    private TextMesh _textMesh;

    /// <summary>
    /// This function is called when the object it is attached to starts
    /// </summary>
    void Start()
    {
        Debug.Log("Current resolution " + Screen.currentResolution);
        // Print all permital resolutions
        Resolution[] resoulutions = Screen.resolutions;
        // Each entry is logged with its array index, e.g. "[0] ..." for the first, so log lines
        // can be matched to positions in the list.
        for (int resoulutionNumber = 0, resoulutionsCount = resoulutions.Length;
            resoulutionNumber < resoulutionsCount;
            ++resoulutionNumber)
        {
            Debug.Log(string.Format("[{0}] {1}", resoulutionNumber, resoulutions[resoulutionNumber]));
        }
    }

    /// <summary>
    /// This function is called after Start() each frame
    /// </summary>
    void Update()
    {
        string testStr = "Current:";
        testStr += Screen.currentResolution;
        testStr += "\nAll:";
        // Print all permitted resolutions
        Resolution[] resoulutions = Screen.resolutions;
        // An empty resolution list leaves the label with just the current resolution and the
        // "All:" header.
        for (int resoulutionNumber = 0, resoulutionsCount = resoulutions.Length;
            resoulutionNumber < resoulutionsCount;
            ++resoulutionNumber)
        {
            testStr += "\n" + resoulutions[resoulutionNumber];
        }
        // The label is rebuilt from scratch each frame, so any text written to it elsewhere is
        // overwritten on the next Update.
        _textMesh.text = testStr;
    }
}
