using UnityEngine;

public class HowToUI : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Any held touch or click dismisses the tutorial.
        if (Input.GetMouseButton(0))
        {
            Destroy(this.gameObject);
        }
    }
}
