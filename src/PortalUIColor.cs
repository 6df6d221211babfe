using UnityEngine;
using UnityEngine.UI;

public class PortalUIColor : MonoBehaviour
{
    public GameObject redPortal, bluePortal;

    //Static so i can access this in another script(also that third script isn't attached to an object so I'll definitely forget you exist),
    //These dictate which color the UI images will be, bullet.cs is my prefer of how to modify these
    public static bool RedUI, BlueUI;
    void Start()
    {
        // Statics keep their values across scene loads, so both indicators start black here.
        RedUI = false;
        BlueUI = false;
    }
    
    public void Update()
    {
        //Change UI compoenent image attacked to the gameObject with the appropriate color, change it back to black when neither are used
        if(RedUI == true)
        {
            // The colour is rewritten every frame from the static flags, so setting a flag
            // elsewhere is enough.
            redPortal.GetComponent<Image>().color = new Color32(255, 0, 0, 255);
        }
        else if(RedUI == false)
        {
            redPortal.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        }
        
        if(BlueUI == true)
        {
            bluePortal.GetComponent<Image>().color = new Color32(0, 0, 255, 255);
        }
        else
        {
            bluePortal.GetComponent<Image>().color = new Color32(0, 0, 0, 255);
        }
    }
}
