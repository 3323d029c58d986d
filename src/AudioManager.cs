using UnityEngine;

/// <summary>
/// Has no behaviour of its own; sounds are played by the units that own an AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
