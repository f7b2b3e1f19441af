/*
 * Holds three button references; its Start and Update do nothing.
 */
using UnityEngine;

public class InputGameOver : MonoBehaviour
{
    public GameObject nextLevel;
    public GameObject returnBtn;
    public GameObject retryBtn;

    void Start()
    {}

    void Update()
    {}
}
