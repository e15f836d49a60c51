/*
 * Scrolls a credits object along world z every frame. Holding the left mouse button drags it by
 * vertical mouse movement, and the scroll wheel moves it at double rate. Once the button is
 * released, autoMove creeps it toward BOTTOM_POSITION_Y, and any position outside the
 * TOP_POSITION_Y to BOTTOM_POSITION_Y range eases back toward the nearer limit instead of being
 * clamped.
 */
using UnityEngine;

public class CreditsScroll : MonoBehaviour
{
    public float TOP_POSITION_Y = -210;
    public float BOTTOM_POSITION_Y = -106;
    public float speed = 1.5f;
    public float inartia = 2.0f;
    public float speedSmooth = 3;
    public bool autoMove;

    private bool buttonPressed;
    private float positionY;
    private const float smooth = 2.0f;
    private float currentSpeed = 0f;

    void Start()
    {
        positionY = transform.position.z;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            buttonPressed = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            buttonPressed = false;
        }

        if (buttonPressed)
        {
            positionY += Input.GetAxis("Mouse Y");
        }

        positionY += Input.GetAxis("Mouse ScrollWheel") * 2.0f;

        if (!buttonPressed && autoMove)
        {
            if (positionY < BOTTOM_POSITION_Y)
            {
                positionY += speed * Time.deltaTime;
            }
        }

        if (!buttonPressed)
        {
            currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * speedSmooth);

            positionY += currentSpeed * Time.deltaTime;

            if (positionY > BOTTOM_POSITION_Y)
            {
                // Easing, not clamping: at -100 with a 0.02 s frame the factor is 0.04, which
                // gives -100.24 on the way to -106.
                positionY = Mathf.Lerp(positionY, BOTTOM_POSITION_Y, Time.deltaTime * smooth);
            }

            if (positionY < TOP_POSITION_Y)
            {
                positionY = Mathf.Lerp(positionY, TOP_POSITION_Y, Time.deltaTime * smooth);
            }
        }

         transform.position = new Vector3(transform.position.x, transform.position.y, positionY);
    }
}
