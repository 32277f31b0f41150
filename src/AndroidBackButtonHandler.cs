/*
 * Unity reports the Android back button as Escape, so releasing it shows a native yes/no exit
 * alert. Picking the first button quits the app; the second just closes the dialog.
 */
using UnityEngine;
using EasyMobile;

public class AndroidBackButtonHandler : MonoBehaviour
{
    [Header("Exit Confirmation Dialog")]
    public string title = "Exit Game";
    public string message = "Are you sure you want to exit?";
    public string yesButton = "Yes";
    public string noButton = "No";

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            MobileNativeAlert exitAlert = MobileNativeUI.ShowTwoButtonAlert(title, message, yesButton, noButton);
            if (exitAlert != null)
            {
                // Button index 0 is the yes button passed in; any other index does nothing.
                exitAlert.OnComplete += delegate(int button) {
                    switch (button) {
                        case 0:
                            Application.Quit();
                            break;
                        case 1:
                            break;
                    }
                };
            }
        }
    }
}
