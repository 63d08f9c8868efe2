/*
 * Start and Update are empty, so this component does nothing.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {

    void Start () {

    }

    void Update () {

    }
}
