/*
 * Replaces the system pointer with an animated on-screen cursor whose icon reflects what lies
 * under the mouse. Each frame, Update moves the cursor pivot to the mouse and hides the custom
 * cursor over UI. Otherwise it raycasts from the player camera into the masked layers and sorts
 * the hit into a go-to collider, a node top, a dynamic node side or anything else. That result
 * picks a cursor id, which SetCursors turns into an animator blend value. The static instance set
 * in Start lets the static visible property switch the canvas and the system cursor together.
 */
using UnityEngine;
using Jalvifen.Framework;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Jalvifen.CameraManagment;

namespace Jalvifen.UI
{
    public class CursorUI : MonoBehaviour
    {
        // Cursor Ids
        private enum CursorId
        {
            Default = 0,
            Go = 1,
            GetColor = 2,
            SetColor = 3,
            Move = 4,
        }

        // Raycast Object Type
        private enum TypeOfRaycastedObject
        {
            Default,
            TopSide,
            Portal,
            DynamicSide
        }

        // Other
        private static CursorUI s_Instance;

        // Visibility
        public static bool visible
        {
            // Reads false until Start has registered an instance.
            get { return s_Instance != null && s_Instance.m_Canvas.enabled; }
            set
            {
                if (s_Instance == null) return;
                // The system cursor shows exactly when the custom canvas is hidden, so over UI the
                // normal pointer appears.
                Cursor.visible = !value;
                s_Instance.m_Canvas.enabled = value;
            }
        }

        // Serailized
        [SerializeField]
        private Canvas m_Canvas;
        [SerializeField]
        private LayerMask m_LayerMask;
        [SerializeField]
        private Animator m_Animator;
        [SerializeField]
        private Transform m_CursorPivot;
        [SerializeField]
        private Image m_FillImage;
        
        // Private;
        private CursorId m_CursorState = CursorId.Default;
        /// <summary>
        /// Starting depth of the pivot, kept so that placing it at the mouse's screen position does
        /// not change its z.
        /// </summary>
        private float m_ZPosition;
        private Vector3 m_CursorPosition;
        private RaycastHit m_Hit;

        // Animator vars
        private readonly int CURSOR_ANIM_PARAM_ID = Animator.StringToHash("CursorId");
        private readonly int CLICK_PARAM_ID = Animator.StringToHash("Click");

        //-----------------------------------------------------

        private void Start ()
        {
            s_Instance = this;
            m_ZPosition = m_CursorPivot.transform.position.z;
        }

        private void Update ()
        {
            if(Input.GetMouseButtonDown(0))
            {
                // Do animation
                m_Animator.SetTrigger(CLICK_PARAM_ID);
            }

            m_CursorPosition = Input.mousePosition;
            // Input.mousePosition has a z of 0, so the stored depth is put back before moving the
            // pivot.
            m_CursorPosition.z = m_ZPosition;
            m_CursorPivot.transform.position = m_CursorPosition;

            // Over a UI element the raycast is skipped, and m_CursorState and the animator keep
            // their last values.
            if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
            {
                visible = false;
                return;
            }
            visible = true;
            UpdateCursor(Input.mousePosition, CameraManager.PlayerCamera);
        }

        private void UpdateCursor(Vector2 screenPoint, Camera raycastCamera)
        {
            if (Physics.Raycast(raycastCamera.ScreenPointToRay(screenPoint), out m_Hit, 1000f, m_LayerMask))
            {
                // A go-to-node collider takes priority over node classification and shows the Go
                // cursor.
                if (m_Hit.transform.GetComponent<GoToNodeCollider>()) // Click-to-go handler! :D
                    PortalCursor();
                else
                {
                    WELVEREX_NodeObject hitNode;
                    // A Portal result falls to the default case, so portal and exit nodes hit
                    // directly show the default cursor.
                    TypeOfRaycastedObject typeOfRaycastedObject = GetRaycastedObjectType(m_Hit, out hitNode);
                    switch (typeOfRaycastedObject)
                    {
                        case TypeOfRaycastedObject.TopSide:
                            GoCursor();
                            break;
                        case TypeOfRaycastedObject.DynamicSide:

                            DynamicCubeCursor(hitNode);
                            break;

                        default:
                            DefaultCursor();
                            break;
                    }
                }

            }
            else
                DefaultCursor();
        }

        // Cursor behaviours --------------------------

        private void PortalCursor()
        {
            SetCursors(CursorId.Go);
        }

        private void GoCursor()
        {
            SetCursors(CursorId.Go);
        }

        private void DynamicCubeCursor(WELVEREX_NodeObject nodeObject)
        {
            // Resets to default first, so every branch below that sets nothing leaves the default
            // cursor.
            DefaultCursor();
            // With the player on the node, a node with an attribute offers to take its color when
            // nothing is held, and a node without one offers to place the held mechanism's color.
            // Off the node, an attribute shows the move cursor.
            if (nodeObject.IsPlayerOn())
            {
                if (nodeObject.nodeMechanismTrigger.hasAttribute)
                {
                    if (PlayerInventory.CurrentMechanism == null)
                        GetColorCursor(nodeObject.nodeMechanismTrigger.attributeColor);
                }
                else
                {
                    if (PlayerInventory.CurrentMechanism != null)
                        SetColorCursor(((TransportationMechanism)PlayerInventory.CurrentMechanism).color);
                }
            }
            else if (nodeObject.nodeMechanismTrigger.hasAttribute)
            {
                MoveCubeCursor();
            }
        }

        // Utility ----------------------------------

        private void SetCursors (CursorId cursorId)
        {
            m_CursorState = cursorId;
            // Blend steps by 0.25 per id, which maps ids 0 to 4 onto 0 to 1; for example, SetColor
            // (3) gives 0.75.
            m_Animator.SetFloat("Blend", ((int)cursorId) * 0.25f);
        }


        private void GetColorCursor(Color color)
        {
            // Alpha is forced to 1 so that a translucent attribute color still fills the image
            // fully.
            color.a = 1f;
            m_FillImage.color = color;
            SetCursors(CursorId.GetColor);
        }

        private void SetColorCursor(Color color)
        {
            color.a = 1f;
            m_FillImage.color = color;
            SetCursors(CursorId.SetColor);
        }

        private void MoveCubeCursor()
        {
            SetCursors(CursorId.Move);
        }

        private void DefaultCursor()
        {
            SetCursors(CursorId.Default);
        }

        /// <summary>
        /// The checks run in order: no node, then portal or exit, then the Y side, then the X or Z
        /// side of a dynamic node. A Y-side hit on a dynamic node therefore counts as TopSide.
        /// </summary>
        private TypeOfRaycastedObject GetRaycastedObjectType(RaycastHit hit, out WELVEREX_NodeObject nodeObject)
        {
            nodeObject = null;

            nodeObject = hit.transform.GetComponent<WELVEREX_NodeObject>();
            if (nodeObject == null) // Doesn't have component
                return TypeOfRaycastedObject.Default;

            if (nodeObject.isPortal || nodeObject.isExit)
                return TypeOfRaycastedObject.Portal;

            HIT_SIDE hitSide = InteractWithWorldInterface.GetNodeHitSide(hit, nodeObject);
            if (hitSide == HIT_SIDE.SIDE_Y)
                return TypeOfRaycastedObject.TopSide;

            if (nodeObject.isDynamic)
            {
                if (hitSide == HIT_SIDE.SIDE_X || hitSide == HIT_SIDE.SIDE_Z)
                    return TypeOfRaycastedObject.DynamicSide;
            }

            return TypeOfRaycastedObject.Default;
        }
    }
}
