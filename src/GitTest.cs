/*
 * Empty component; its Start and Update methods do nothing.
 */
using UnityEngine;

public class GitTest : MonoBehaviour
{
	
	void Start ()
  {
	
	}
	
	void Update ()
  {
	}
}
