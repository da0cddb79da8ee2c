/*
 * Tilts its object about X with LeanTween over 2 seconds: type 1 to 60 degrees, any other value to
 * -24. _flag makes it ignore requests while a tween runs and is reset when the tween completes.
 */
using UnityEngine;

public class AstronautControl : MonoBehaviour {
    private bool _flag = true;

    public void rotateMask(int type)
    {
        if (type == 1)
        {
            if (_flag)
            {
                LeanTween.rotateX(this.gameObject, 60, 2).setOnComplete(() => { _flag = true; });
                _flag = false;
            }
        }
        else
        {
            if (_flag)
            {
                LeanTween.rotateX(this.gameObject, -24f, 2).setOnComplete(() => { _flag = true; });
                _flag = false;
            }
        }
    }
}
