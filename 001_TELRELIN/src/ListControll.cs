/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class ListControll : MonoBehaviour {
		void Start () {
		}
		void Update () {
		}
	}
