using UnityEngine;
using UnityEngine.UI;
public class CloseSInginPackaheScript : MonoBehaviour
{
    Button closeSinginPackage_But;
    // Start is called before the first frame update
    void Start()
    {
        closeSinginPackage_But = transform.GetComponent<Button>();
        closeSinginPackage_But.onClick.AddListener(CloseSin);
    }

    void CloseSin()
    {
        // Destroys the parent panel, not only the button, so the button must sit directly under
        // the panel root.
        Destroy(transform.parent.gameObject);
    }

}
