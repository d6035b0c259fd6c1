using UnityEngine;

/// <summary>
/// This panel has no behaviour of its own; UIManager only shows and hides it.
/// </summary>
public class InGamePanel : MonoBehaviour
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
