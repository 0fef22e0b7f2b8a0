using UnityEngine;

/// <summary>
/// Has no behaviour; only its presence on an object matters.
/// </summary>
public class PlaceHolder : MonoBehaviour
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
