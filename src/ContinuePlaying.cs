/*
 * Component whose Start has an empty body, so attaching it adds no behaviour.
 */
using UnityEngine;

public class ContinuePlaying : MonoBehaviour
{
	void Start ()
    {
		
	}
}
