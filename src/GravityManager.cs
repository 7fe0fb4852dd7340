/*
 * On start, sets global 2D physics gravity to the configured vector.
 */
using UnityEngine;

public class GravityManager : MonoBehaviour
{
	public Vector2 gravity = new Vector2(0, -9.81f);

    private void Start()
    {
        Physics2D.gravity = gravity;
    }
}
