/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class EndPrefab : MonoBehaviour
{

    void Start()
    {
    }

    void Update()
    {
    }
}
