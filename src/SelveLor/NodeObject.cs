/*
 * Design-time node marker that also runs in edit mode. Each Update snaps its position to whole x
 * and z and quarter-unit y, and its rotation to a y-only multiple of 90 degrees. Data packs its
 * settings into a new NodeData, and Init restores them from one. LevelGenerator reads these same
 * fields directly to build the playable level.
 */
using UnityEngine;
using Jalvifen.Mechanics.Buttons;

namespace SelveLor
{
    [ExecuteInEditMode]
    public class NodeObject : MonoBehaviour
    {
        /// <summary>
        /// Stays -1 until an id is assigned.
        /// </summary>
        public int id = -1;

        public NODE_TYPE nodeType;
        public MECHANISM_TYPE mechanismType;
        public float mechanismTransposition;

        public bool IsStartingNode;
        public bool IsTeleportationEnd;
        public GameObject TeleportationObject;

        public bool hasButton;
        public BUTTON_MECHANISM_TYPE buttonMechanismType;
        public ROTATION_DIRECTION buttonMechanismRotationDirection;
        public ButonType buttonType;
        public NodeObject buttonNodeObject;

        /// <summary>
        /// Builds a new NodeData on every read. The teleport exit id is copied only when
        /// TeleportationObject is set, and otherwise stays 0. That object must carry a NodeObject.
        /// </summary>
        public NodeData Data
        {
            get
            {
                var data = new NodeData();
                data.id = id;
                data.nodeType = nodeType;
                data.mechanismType = mechanismType;
                data.mechanismTransposition = mechanismTransposition;
                data.isStartingNode = IsStartingNode;
                data.isTeleportationEnd = IsTeleportationEnd;
                data.trasformData = new TrasnformData( transform.position, transform.rotation.eulerAngles );
                if( TeleportationObject != null )
                {
                    data.teleportaionExitNodeId = TeleportationObject.GetComponent<NodeObject>().id;
                }

                if( hasButton )
                {
                    // A button with no target node is written with nodeId -1.
                    data.buttonData = new ButtonData()
                    {
                        mechanismType = buttonMechanismType,
                        rotationDirection = buttonMechanismRotationDirection,
                        buttonType = buttonType,
                        nodeId = buttonNodeObject == null ? -1 : buttonNodeObject.id
                    };
                }
                else
                {
                    data.buttonData = null;
                }

                return data;
            }
        }

        /// <summary>
        /// Restores the stored values and the transform. The object references TeleportationObject
        /// and buttonNodeObject are not set from the data.
        /// </summary>
        public void Init( NodeData data )
        {
            id = data.id;
            nodeType = data.nodeType;
            mechanismType = data.mechanismType;
            mechanismTransposition = (float)data.mechanismTransposition;
            IsStartingNode = data.isStartingNode;
            IsTeleportationEnd = data.isTeleportationEnd;

            // hasButton is only ever set to true here. With no button data it keeps its current
            // value.
            if( data.buttonData != null )
            {
                hasButton = true;

                buttonMechanismType = data.buttonData.mechanismType;
                buttonMechanismRotationDirection = data.buttonData.rotationDirection;
                buttonType = data.buttonData.buttonType;
            }

            transform.position = data.trasformData.GetPosition();
            transform.rotation = Quaternion.Euler( data.trasformData.GetEulerRotation() );
        }

        // Use this for initialization
        void Start() { }

        // Update is called once per frame
        public void Update()
        {
            // For example, position (2.4, 1.3, -0.6) becomes (2, 1.25, -1).
            transform.position = new Vector3( Mathf.RoundToInt(transform.position.x), MathTools.Quantization( transform.position.y, 4 ), Mathf.RoundToInt(transform.position.z) );
            // X and z rotation are dropped, and y snaps to a multiple of 90: 100 becomes 90.
            transform.rotation = Quaternion.Euler( new Vector3( 0, MathTools.AngleQuantization( transform.rotation.eulerAngles.y, 4 ), 0 ) );
        }
    }
}
