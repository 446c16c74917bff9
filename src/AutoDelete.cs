/*
 * Destroys its own GameObject _deleteTime seconds after Start.
 */
using UnityEngine;

public class AutoDelete : MonoBehaviour
{
    //删除时间
    public float _deleteTime;

    void Start()
    {
        Invoke("DeleteObj", _deleteTime);
    }

    public void DeleteObj()
    {
        Destroy(gameObject);
    }
}
