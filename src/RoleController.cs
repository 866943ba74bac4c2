/*
 * An empty MonoBehaviour that PlayerController derives from; its Start does nothing.
 */
using UnityEngine;

public class RoleController : MonoBehaviour
{
    
    void Start()
    {
        
    }
}
