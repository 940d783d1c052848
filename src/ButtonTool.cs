/*
 * Destroy helpers: one removes any object passed in, the other removes a parent object set in the
 * Inspector.
 */
using UnityEngine;

public class ButtonTool : MonoBehaviour
{
    [SerializeField] private GameObject _parentObjForDelete;
    public void SomethingDestroy(GameObject g)
    {
        Destroy(g);
    }

    public void ParentDestroy()
    {
        Destroy(_parentObjForDelete);
    }
}
