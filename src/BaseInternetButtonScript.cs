using UnityEngine;
using QUADETRA.QUADETRAUtils;

/// <summary>
/// A button whose action needs the network: a click while offline does nothing.
/// </summary>
public abstract class BaseInternetButtonScript : MonoBehaviour
{
    public void ButtonClicked()
    {
        if (Utils.IsOnline)
        {
            ButtonClickAction();
        }
    }

    protected abstract void ButtonClickAction();
}
