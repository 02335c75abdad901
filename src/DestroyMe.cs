using UnityEngine;
public class DestroyMe : MonoBehaviour
{
 public float timer;  
void Start () {  
// Timer is read once here; later changes won't delay destruction.
Object.Destroy (this.gameObject, timer);  
}  
  
// Update is called once per frame  
void Update () {  
  
} 

}
