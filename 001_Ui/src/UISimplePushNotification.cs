using UnityEngine;

/// <summary>
/// Push notification banner: placed at the side it comes in from, showing its text.
/// </summary>
public class UISimplePushNotification : MonoBehaviour
{
    public enum SimpleNotificationStartPosition
    {
        Left,
        Right
    }

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private Vector3 leftPosition;

    [SerializeField]
    private Vector3 rightPosition;

    public void Show(string text, SimpleNotificationStartPosition startPosition)
    {
        this.label.text = text;
        this.transform.localPosition = startPosition == SimpleNotificationStartPosition.Left ? this.leftPosition : this.rightPosition;
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
