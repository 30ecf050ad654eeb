/*
 * Pointer event handlers for a floating joystick. A press places and shows the joystick group at
 * the touch point and sets that point as the joystick's zero, drags pass positions on, and a
 * release hides the group.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class VirtualJoystickManager : MonoBehaviour
{
    public VirtualJoystick mVirtualJoystick;
    public GameObject mVirtualJoystickGroup;

    public void OnPress(BaseEventData data)
    {
        PointerEventData pdata = data as PointerEventData;
        mVirtualJoystickGroup.transform.position = pdata.position;
        mVirtualJoystick.SetZeroPos(pdata.position);
        mVirtualJoystickGroup.SetActive(true);
    }

    public void OnRelease(BaseEventData data)
    {
        mVirtualJoystickGroup.SetActive(false);

        mVirtualJoystick.SetZeroPos(Vector2.zero);
    }

    public void OnDrag(BaseEventData data)
    {
        PointerEventData pdata = data as PointerEventData;
        mVirtualJoystick.OnDrag(pdata.position);
    }

    public void InvertY(bool flag)
    {
        mVirtualJoystick.mInvertY = flag;
    }

    public void Clear()
    {
        // Activating and then deactivating runs the group's enable and disable handlers and leaves
        // it hidden.
        mVirtualJoystickGroup.SetActive(true);
        mVirtualJoystickGroup.SetActive(false);
    }
}
