/*
 * Groups a button GameObject with its left, right, up and down neighbours.
 */
using UnityEngine;

[System.Serializable]
public class KeyButtonData
{
	public GameObject button;
	public GameObject left;
	public GameObject right;
	public GameObject up;
	public GameObject down;
}
