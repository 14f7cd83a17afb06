/*
 * Gives a public method that deactivates this component's own GameObject.
 */
using UnityEngine;

public class HideGo : MonoBehaviour
{
    public void hideGo() {
        gameObject.SetActive(false);
    }
}
