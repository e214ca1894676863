/*
 * Maps tutorial step ids to a joystick hint animation, and hides the hint whenever no controller
 * is in use. For a listed step it activates the object and sets the animator's integer "id"; any
 * other step sets 0 and hides it.
 */
using UnityEngine;

public class JoystickTutorialController : MonoBehaviour
{
    public Animator joystickTutorialAnimator;

    public void OnTutorialStepChange(int id)
    {
        if (!CursorController.UsingController)
        {
            this.gameObject.SetActive(false);
            return;
        }

        // Steps past 9 pin the hint to the fixed anchor point (0.25, 0.4) of its parent; nothing
        // restores the old anchor for lower ids, so it stays moved.
        if (id > 9)
        {
            RectTransform rectTransform = (transform as RectTransform);
            rectTransform.anchorMax = new Vector2(0.25f, 0.4f);
            rectTransform.anchorMin = new Vector2(0.25f, 0.4f);
        }

        switch (id)
        {
            case 1:
            case 3:
            case 6:
            case 19:
            case 22:
            case 24:
                this.gameObject.SetActive(true);
                joystickTutorialAnimator.SetInteger("id", 1);
                break;

            case 5:
            case 9:
            case 21:
            case 26:
                this.gameObject.SetActive(true);
                // These steps pick animation 5 or 2 according to the controller's alternative
                // control setting.
                if (Zenrovan.Singleton<CursorController>.Instance.AlternativeControl)
                {
                    joystickTutorialAnimator.SetInteger("id", 5);
                }
                else
                {
                    joystickTutorialAnimator.SetInteger("id", 2);
                }
                break;

            case 2:
            case 4:
            case 7:
            case 20:
            case 23:
            case 25:
                this.gameObject.SetActive(true);
                joystickTutorialAnimator.SetInteger("id", 3);
                break;

            case 8:
                this.gameObject.SetActive(true);
                joystickTutorialAnimator.SetInteger("id", 4);
                break;

            // Any unlisted step, 0 included, resets the animator to 0 before hiding.
            default:
            case 0:
                joystickTutorialAnimator.SetInteger("id", 0);
                this.gameObject.SetActive(false);
                break;
        }
    }
}
