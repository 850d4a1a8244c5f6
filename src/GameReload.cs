using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no behaviour yet; exists only as a component.
/// </summary>
public class GameReload : MonoBehaviour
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
