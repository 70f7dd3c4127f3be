/*
 * Shell that, when touched by a Foot, Body or Brick collider, is knocked away from it and upward
 * with force. It then turns its box collider off, spins each frame and is destroyed after 3
 * seconds.
 */
using UnityEngine;

public class ShellScript : MonoBehaviour {

    Vector3 direction;
    bool isRotate;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (isRotate)
        {
            // Turns 0.5 about local z every frame, so its speed depends on the frame rate.
            transform.RotateAroundLocal(Vector3.forward, 0.5f);
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Foot" || col.tag == "Body" || col.tag == "Brick")
        {
            Destroy(gameObject,3.0f);
            // A toucher on the left pushes the shell right along (1,2,0)·1000; otherwise it goes
            // left.
            if (col.transform.position.x < transform.position.x)
            {
                gameObject.rigidbody.AddForce(new Vector3(1, 2, 0) * 1000);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                isRotate = true;
            }
            else
            {
                gameObject.rigidbody.AddForce(new Vector3(-1, 2, 0) * 1000);
                gameObject.GetComponent<BoxCollider>().enabled = false;
                isRotate = true;
            }
        }
    }
}
